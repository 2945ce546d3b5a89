using UnityEngine;

/// <summary>
/// Pulses the alpha of its widget between MinAlpha and 1.
/// </summary>
public class Pulse : MonoBehaviour
{
	public float MinAlpha = 0.3f;
	public float Speed = 3f;

	UIWidget widget;

	void Start()
	{
		widget = GetComponent<UIWidget>();
	}

	void Update()
	{
		widget.alpha = MinAlpha + (1f - MinAlpha) * (0.5f + 0.5f * Mathf.Sin(Time.time * Speed));
	}
}
