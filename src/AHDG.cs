using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dims the high beam in graded steps for cars inside the light trigger, choosing one of two
/// distance tables depending on whether the other car drives towards or away from us.
/// </summary>
[RequireComponent(typeof(AFS))]
public class AHDG : BaseLight
{
	private const string TWEEN_AHDG_NAME = "tweenAHDG";
	public Texture[] ProfileSequence;
	public AHDGSequenceData AheadData;
	public AHDGSequenceData OncomingData;

	public float AnimationTime = 0.1f;
	
	public float FieldOfView = 50;

	/// <summary>
	/// Holds cars on the "OtherTraffic" layer that are inside the light trigger; destroyed cars
	/// become null and are pruned each update.
	/// </summary>
	private HashSet<GameObject> trackedObjects;

	AFS afs;
	CurveLight curveLight;
	AHDGSequenceData currentData;
	bool isFading = false;
	int currentIndex = 0;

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
		// Stay also adds, so a car already inside the trigger when the light is activated still
		// gets tracked.
		sharedLightController.LightColliderDetector.TriggerStay += LightTriggerStay;

		afs = GetComponent<AFS>();
		curveLight = GetComponent<CurveLight>();

		// -1 means no dimming step is applied yet.
		currentIndex = -1;
	}

	protected override void OnDeactivate ()
	{
		sharedLightController.LightColliderDetector.TriggerEntered -= LightTriggerEntered;
		sharedLightController.LightColliderDetector.TriggerExit -= LightTriggerExit;
		sharedLightController.LightColliderDetector.TriggerStay -= LightTriggerStay;

		curveLight.DoOverrideRotation = false;
	}

	/*
	 * AHDG FUNCTIONS
	 */

	void LightTriggerEntered(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("OtherTraffic"))
		{
			trackedObjects.Add(other.gameObject);
		}
	}

	void LightTriggerExit(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("OtherTraffic"))
		{
			trackedObjects.Remove(other.gameObject);
		}
	}

	void LightTriggerStay(Collider other)
	{
		if (other.gameObject.layer == LayerMask.NameToLayer("OtherTraffic") && !trackedObjects.Contains(other.gameObject))
		{
			trackedObjects.Add(other.gameObject);
		}
	}

	public override void OnLightUpdate ()
	{
		if (!IsActivated) return;

		// Town mode has no high beam to dim, so tracking is skipped.
		if (lightSettings.Mode == LightSettings.LightMode.Town) return;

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
			// car straight ahead counts as slightly nearer than its true distance.
			float carDistance = Vector3.Dot(rotationMx.MultiplyVector(transform.forward), otherPos - carPos);

			//check for field of view, ignore the rest if out of scope
			if (Mathf.Abs(distAngle) > FieldOfView)
				continue;

			// A higher index means a nearer car and stronger dimming, so the largest index across
			// all cars wins.
			int differenceIndex = 0;

			if (dot < 0) //is oncoming
			{
				differenceIndex = OncomingData.GetIndexByDistance(carDistance, ProfileSequence.Length, trackedObjects);

				if (differenceIndex > newIndexOncoming)
				{
					newIndexOncoming = differenceIndex;
					
					// Aims beside the oncoming car, offset 8 units along its own right axis, which
					// from our side points away from our lane.
					float angle = Vector3.Dot(transform.right, (otherPos + otherCar.transform.right * -8 - carPos).normalized) * Mathf.Rad2Deg;
					rotation = angle;
				}
			}
			else if (dot > 0) //is from the back
			{
				differenceIndex = AheadData.GetIndexByDistance(carDistance, ProfileSequence.Length, trackedObjects);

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
			iTween.StopByName(TWEEN_AHDG_NAME);
			// The beam turns aside from the car tracked last.
			curveLight.OverrideRotation = rotation;
			curveLight.DoOverrideRotation = true;

			// When cars come from both sides the previous data and index are kept unchanged.
			if (newIndexOncoming > -1 && newIndexAhead > -1) //case 1: both coming in
			{
			}
			else if (newIndexOncoming > -1) //case 2: only oncoming, need to update current index and data reference
			{
				currentData = OncomingData;
				currentIndex = newIndexOncoming;
			}
			else if (newIndexAhead > -1) //case 3: only from behind, need to update current index and data reference
			{
				currentData = AheadData;
				currentIndex = newIndexAhead;
			}

			if (currentIndex != -1)
				SetByIndex(currentIndex);
		}
		else //turn off light
		{
			curveLight.DoOverrideRotation = false;
			currentIndex = -1;
			// With no car left in view the full high beam is restored.
			lightSettings.SetTo(LightSettings.LightMode.HighBeam);

			return;
		}
	}

	void SetByIndex (int i)
	{
		// The blend weight is the step's share of the sequence, e.g. step 3 of 10 textures mixes
		// 0.3 of Country into HighBeam; i must stay below ProfileSequence.Length.
		lightSettings.SetToTempMix(LightSettings.LightMode.HighBeam, LightSettings.LightMode.Country, (float)i / ProfileSequence.Length, ProfileSequence[i]);
	}

	#region Tweening
	/// <summary>
	/// Tween callback; ignored once the light is deactivated so a late tween cannot change the
	/// beam.
	/// </summary>
	void OnAHDGUpdateValue (int i)
	{
		if (!IsActivated) return;

		currentIndex = i;
		SetByIndex(currentIndex);
	}

	void OnAHDGComplete ()
	{
		lightSettings.ResetCurrentMode();
		currentData = null;
		isFading = false;
	}
	#endregion Tweening
}
