/*
 * Serializable holder for one text in three language variants.
 */
using UnityEngine;

[System.Serializable]
public class TextContainer {
	
	
	public string textDe;
	public string textEn;
	public string textCn;
	
}
