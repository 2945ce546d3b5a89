using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Distance table for one traffic direction: each texture matches a distance step.
/// </summary>
[Serializable]
public class VHDGSequenceData
{
	public float FarDistance;
	public float NearDistance;
	public float Exponent = 1;
	public Texture[] ProfileSequence;
	public float[] DistanceSequence;

	[HideInInspector]
	public int CurrentFrame;

	/// <summary>
	/// Returns -1 beyond FarDistance or with no tracked cars; otherwise the first i whose next
	/// entry is nearer than dist, so DistanceSequence must run from far to near.
	/// </summary>
	public int GetIndexByDistance (float dist, HashSet<GameObject> trackedObjects)
	{
		if (dist > FarDistance
			|| trackedObjects.Count == 0) return -1;

		for (int i = 0; i < DistanceSequence.Length - 1; i++)
		{
			if (DistanceSequence[i + 1] < dist)
			{
				return i;
			}
		}

		// Nearer than every later entry gives the last and strongest step.
		return DistanceSequence.Length - 1;
	}
}

/// <summary>
/// Like AHDG, but shows the texture of the step directly as the top cookie instead of blending
/// modes.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(AFS))]
public class VHDG : BaseLight
{
	private const string TWEEN_VHDG_NAME = "tweenVHDG";
	public VHDGSequenceData AheadData;
	public VHDGSequenceData OncomingData;

	public float AnimationTime = 0.1f;

	public float FieldOfView = 50;

	private HashSet<GameObject> trackedObjects;

	AFS afs;
	CurveLight curveLight;
	VHDGSequenceData currentData;
	bool isFading = false;


	protected override void OnActivate ()
	{
		Init();

		if (trackedObjects == null)
		{
			trackedObjects = new HashSet<GameObject>();
		}
		// Exits went unheard while deactivated; Stay tracks again the cars still inside.
		trackedObjects.Clear();

		sharedLightController.LightColliderDetector.TriggerEntered += LightTriggerEntered;
		sharedLightController.LightColliderDetector.TriggerExit += LightTriggerExit;
		sharedLightController.LightColliderDetector.TriggerStay += LightTriggerStay;

		afs = GetComponent<AFS>();
		curveLight = GetComponent<CurveLight>();

		//reset
		AheadData.CurrentFrame = -1;
		// -1 forces the first matching step to set its cookie.
		OncomingData.CurrentFrame = -1;
	}

	protected override void OnDeactivate ()
	{
		sharedLightController.LightColliderDetector.TriggerEntered -= LightTriggerEntered;
		sharedLightController.LightColliderDetector.TriggerExit -= LightTriggerExit;
		sharedLightController.LightColliderDetector.TriggerStay -= LightTriggerStay;

		curveLight.DoOverrideRotation = false;
	}


	/*
	 * VHDG FUNCTIONS
	 */

	void LightTriggerEntered (Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("OtherTraffic"))
		{
			trackedObjects.Add(other.gameObject);
		}
	}

	void LightTriggerExit (Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("OtherTraffic"))
		{
			trackedObjects.Remove(other.gameObject);
		}
	}

	void LightTriggerStay (Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("OtherTraffic") && !trackedObjects.Contains(other.gameObject))
		{
			trackedObjects.Add(other.gameObject);
		}
	}

	public override void OnLightUpdate ()
	{
		if (!IsActivated) return;

		if (lightSettings.Mode == LightSettings.LightMode.Town)
		{
			// In town mode there is no high beam to dim, so tracking is skipped.
			Debug.Log("TOWN TOWN TOWN");
			return;
		}

		int newIndexOncoming = -1;
		int newIndexAhead = -1;

		Vector3 carPos = transform.position;
		float rotation = 0;

		//remove null objects
		LinkedList<GameObject> trackedObjectsCopy = new LinkedList<GameObject>();
		// Nulls are collected first and removed afterwards because a HashSet cannot be changed
		// while it is being enumerated.
		foreach (GameObject go in trackedObjects)
		{
			if (go == null)
				trackedObjectsCopy.AddLast(go);
		}
		foreach (GameObject go in trackedObjectsCopy)
		{
			trackedObjects.Remove(go);
		}


		/* ANALYZE FOV-RATED LIGHT SOURCES */
		foreach (GameObject otherCar in trackedObjects)
		{
			//track whether the car is oncoming or not. dot product between 2 vectors gives similarity; 2 opposing vectors give -1
			float dot = Vector3.Dot(transform.forward, otherCar.transform.forward);

			Vector3 otherPos = otherCar.transform.position;

			//add the angle between the cars to the field-of-view reject. this check will only pass for cars coming from the front
			float distAngle = (1 - Vector3.Dot(transform.forward, (otherPos - carPos).normalized)) * Mathf.Rad2Deg;

			//check the distance between the cars to accurately track which car is _really_ nearest - mostly relevant for far away vehicles
			Matrix4x4 rotationMx = Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, sharedLightController.GetRotationY(), 0), Vector3.one);
			// Distance is measured along the swivelled beam direction, so with a rotated beam a
			// car ahead counts as slightly nearer.
			float carDistance = Vector3.Dot(rotationMx.MultiplyVector(transform.forward), otherPos - carPos);

			//check for field of view, ignore the rest if out of scope
			if (Mathf.Abs(distAngle) > FieldOfView)
				continue;

			int differenceIndex = 0;

			if (dot < 0) //is oncoming
			{
				differenceIndex = OncomingData.GetIndexByDistance(carDistance, trackedObjects);

				// A higher index means a nearer car, so the nearest car per direction wins.
				if (differenceIndex > newIndexOncoming)
				{
					newIndexOncoming = differenceIndex;
					
					float angle = Vector3.Dot(transform.right, (otherPos + otherCar.transform.right * -8 - carPos).normalized) * Mathf.Rad2Deg;
					rotation = angle;
				}
			}
			else if (dot > 0) //is from the back
			{
				differenceIndex = AheadData.GetIndexByDistance(carDistance, trackedObjects);

				if (differenceIndex > newIndexAhead)
				{
					newIndexAhead = differenceIndex;

					float angle = Vector3.Dot(transform.right, (otherPos + otherCar.transform.right * 1 - carPos).normalized) * Mathf.Rad2Deg;
					rotation = angle;
				}
			}
		}
		/* ANALYZATION END */



		/* EXECUTE GRADIENT */
		if (newIndexOncoming > -1 || newIndexAhead > -1)
		{
			iTween.StopByName(TWEEN_VHDG_NAME);
			curveLight.OverrideRotation = rotation;
			curveLight.DoOverrideRotation = true;

			// When cars come from both sides the current cookie is left unchanged.
			if (newIndexOncoming > -1 && newIndexAhead > -1) //case 1: both coming in
			{
			}
			else if (newIndexOncoming > -1) //case 2: only oncoming, need to update current index and data reference
			{
				currentData = OncomingData;

				// The cookie is set only when the step changes.
				if (OncomingData.CurrentFrame != newIndexOncoming)
				{
					OncomingData.CurrentFrame = newIndexOncoming;
					sharedLightController.SetTopCookie(OncomingData.ProfileSequence[newIndexOncoming]);
				}
			}
			else if (newIndexAhead > -1) //case 3: only from behind, need to update current index and data reference
			{
				currentData = AheadData;

				if (AheadData.CurrentFrame != newIndexAhead)
				{
					AheadData.CurrentFrame = newIndexAhead;
					sharedLightController.SetTopCookie(AheadData.ProfileSequence[newIndexAhead]);
				}
			}
		}
		else //turn off light
		{
			curveLight.DoOverrideRotation = false;

			// Clearing the frames makes the next detected car set its cookie again.
			AheadData.CurrentFrame = -1;
			OncomingData.CurrentFrame = -1;
			lightSettings.SetTo(LightSettings.LightMode.HighBeam);

			return;
		}
	}

	#region Tweening
	void OnVHDGUpdateValue (int i)
	{
		if (!IsActivated) return;

		sharedLightController.SetTopCookie(currentData.ProfileSequence[i]);
	}

	void OnVHDGComplete ()
	{
		lightSettings.ResetCurrentMode();
		currentData = null;
		isFading = false;
	}
	#endregion Tweening

}
