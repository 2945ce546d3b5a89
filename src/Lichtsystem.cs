using UnityEngine;

/// <summary>
/// A light system to drag onto a route section.
/// </summary>
public class Lichtsystem : MonoBehaviour
{
	public enum lichtsysteme { none, Halogen, Abbiegelicht, Kurvenlicht, AFS, AHDG, VHDG }

	public lichtsysteme lichtsystem;
}
