/*
 * Flashes lens flares while a high-beam light beam is inside this trigger, and penalizes the
 * player once if the beam discharges the Bonus on the same object. Entering the trigger turns the
 * flares on, staying blinks them on a cycle, and exiting turns them off.
 */
using UnityEngine;

public class FlashLights : MonoBehaviour 
{
	public ScaledLensFlare[] lensFlares;

	public string reasonFail;

	private Bonus bonus;

	void Start()
	{
		bonus = gameObject.GetComponent<Bonus>();
	}	

	void OnTriggerEnter( Collider other )
	{
		SetFlash( other, true );
	}

	void OnTriggerStay( Collider other )
	{
		// The value steps every half second and cycles 0 to 3, so the flares are off one step in
		// four; for example t=1.6 gives 3 (on) and t=2.0 gives 0 (off).
		int seq = Mathf.RoundToInt( Time.timeSinceLevelLoad * 2.0f ) & 3; 

		if( seq == 0 )
		{
			SetFlash( other, false );
		}
		else
		{
			SetFlash( other, true );
		}
	}

	void OnTriggerExit( Collider other )
	{
		SetFlash( other, false );
	}

	private void SetFlash( Collider other, bool activate )
	{
		// Only a beam switches the flares; the car body and others leave them as they are.
		if( other.gameObject.tag != "Lightbeam" )
			return;
		
		// Stays false unless the beam is a high beam within range, so a low beam turns the flares
		// off.
		bool flash = false;
		
		if( activate )
		{
			if( other.gameObject.tag == "Lightbeam" )
			{
				// LightManager and Player are looked up on the beam's parent.
				Transform carLight = other.transform.parent;
				
				LightManager light = carLight.GetComponent<LightManager>();
				
				if(light != null)
				{
					if(light.IsManualHighBeamActivated)
					{
						Vector3 relativePos = this.transform.InverseTransformPoint(other.transform.position);
						float distanceToLight = relativePos.magnitude;
						
						if(distanceToLight < 150f)
						{
							flash = true;
							
							// The warning and penalty of 10 happen only once per charge.
							if(bonus.DestroyBonus())
							{
								Player player = carLight.GetComponent<Player>();
								if(player != null)
								{
									player.WarnPlayer(LanguageManager.instance.GetText(reasonFail));
									player.AddPlayerPenalty(10);
								}
							}
						}
					}
				}
			}
		}
		
		for( int i = 0; i < lensFlares.Length; i++ )
		{
			lensFlares[i].Flash( flash );
		}
	}
}
