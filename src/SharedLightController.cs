/*
 * Holds the shared light rigs and applies cookie and rotation changes for the light components.
 * While IsLocked is set, each of the three setters logs a warning and leaves the lights unchanged.
 * The Y rotation turns the whole Lights transform, the X rotation tilts only SpotLight, and the
 * getters return the last stored value rather than reading the transform.
 */
using UnityEngine;

public class SharedLightController : MonoBehaviour
{
	public Light TopLight;
	public Light SpotLight;
	public Transform Lights;

	float rotationY;
	float rotationX;

	public LightColliderDetector LightColliderDetector;

	LightSettings settings;

	public bool IsLocked { get; set; }
	public LightSettings LightSettings
	{
		get
		{
			if (settings == null)
			{
				settings = GetComponent<LightSettings>();
			}

			return settings;
		}
	}

	public void SetTopCookie (Texture tex)
	{
		if (IsLocked)
		{
			Debug.LogWarning("Could not set cookie: Light controller locked!");
			return;
		}

		if (TopLight != null)
			TopLight.cookie = tex;
	}

	public Texture GetTopCookie ()
	{
		return TopLight.cookie;
	}


	public void SetRotationY (float f)
	{
		if (IsLocked)
		{
			Debug.LogWarning("Could not set y-rotation: Light controller locked!");
			return;
		}

		rotationY = f;
		Lights.localRotation = Quaternion.Euler(0, f, 0);
	}

	public float GetRotationY ()
	{
		return rotationY;
	}

	public void SetRotationX (float f)
	{
		if (IsLocked)
		{
			Debug.LogWarning("Could not set x-rotation: Light controller locked!");
			return;
		}

		rotationX = f;
		SpotLight.transform.localRotation = Quaternion.Euler(f, 0, 0);
	}

	public float GetRotationX ()
	{
		return rotationX;
	}
}
