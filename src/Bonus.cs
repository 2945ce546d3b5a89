/*
 * Awards points and stars to the player once the player has driven past this object, unless the
 * bonus has been discharged first. A proximity trigger stores the player and arms Update, which
 * each frame checks whether the bonus now lies behind the player and pays out once. Core contact
 * or DestroyBonus clears the charge and blocks the award, and OnEnable resets the state for reuse.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bonus : MonoBehaviour
{
	/// <summary>
	/// Update does nothing until the proximity trigger has set this, because playerObject is null
	/// before then.
	/// </summary>
	bool ready = false;
	bool passed = false;
	GameObject playerObject = null;
	public int stars = 0;
	public int points = 0;
	
	public string reason;
	

	private static Dictionary<string, int> bu;

	/// <summary>
	/// Once false, nothing is awarded until OnEnable recharges it.
	/// </summary>
	private bool charged = true;


	void OnEnable()
	{
		charged = true;
		ready = false;
		passed = false;
	}

	void OnTriggerEnter(Collider other)
	{
		Debug.Log("Bonus entered: " + other.gameObject.tag);
		
		switch(other.gameObject.tag)
		{
		case "PlayerProximity":
			Debug.Log ("Bonus: getting near");
			playerObject = other.gameObject;
			ready = true;
			break;
			
		case "PlayerCore":
			if(charged)
			{
				Debug.Log ("Bonus: too close!!");
				charged = false;
			}
			break;
		};
	}

	/// <summary>
	/// Returns true only for the first call while charged; later calls return false, so a caller's
	/// penalty applies once.
	/// </summary>
	public bool DestroyBonus()
	{
		bool destroyed = false;
		
		if(charged)
		{
			destroyed = true;
		}
		
		charged = false;
		
		return destroyed;
	}

	void Update()
	{
		if(ready)
		{
			if(charged)
			{
				if(passed)
				{
					Debug.DrawLine(transform.position, playerObject.transform.position, Color.blue);
				}
				else
				{
					Debug.DrawLine(transform.position, playerObject.transform.position, Color.green);
				}
				
				if(passed == false)
				{
					Vector3 rel = playerObject.transform.InverseTransformPoint(transform.position);
					
					// Atan2(x, z) is the bearing from the player's forward axis; for example rel
					// (0, 0, -5) gives 180, which is behind the player, so anything over 90 counts
					// as passed.
					float angle = Mathf.Atan2(rel.x, rel.z) * Mathf.Rad2Deg;
					
					if(Mathf.Abs(angle) > 90f)
					{
						Debug.Log("Bonus: awarded points " + points + " stars " + stars);
						Player player = playerObject.GetComponent<Player>();
						if(player != null)
						{
							player.AddPlayerPoints(points);
							player.AddPlayerStars(stars, LanguageManager.instance.GetText(reason));
							
							Debug.Log("Reason: " + reason);
						}
						
						// Prevents the award from repeating on later frames.
						passed = true;
					}
				}
			}
			else
			{
				Debug.DrawLine(transform.position, playerObject.transform.position, Color.red);
			}
		}
	}
}
