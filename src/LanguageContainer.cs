using UnityEngine;

/// <summary>
/// The text table LanguageManager searches.
/// </summary>
public class LanguageContainer : MonoBehaviour
{
	public TextContainer[] Textdata = new TextContainer[0];
}
