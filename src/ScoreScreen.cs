using UnityEngine;

/// <summary>
/// Holds label references for time, system, obstacle and total results; nothing fills them yet.
/// </summary>
public class ScoreScreen : MonoBehaviour {
	public UILabel ZeitPunkte;
	public UILabel ZeitSterne;
	
	public UILabel SystemPunkte;
	public UILabel SystemSterne;

	public UILabel HindernisPunkte;
	public UILabel HindernisSterne;

	public UILabel GesamtPunkte;
	public UILabel GesamtSterne;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	private void ShowResults()
	{
	}
				
	
}
