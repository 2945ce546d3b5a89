// Stand-in for the NGUI plug-in: the widgets, panels, slider, tweens and helpers the game's
// scripts call, written from those callers. Nothing is drawn; values set are kept and tweens run.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;

	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
}

public class UISlicedSprite : UISprite { }

public class UITexture : UIWidget { }

public class UIButton : MonoBehaviour { }

public class UIPanel : MonoBehaviour
{
	// Center x, center y, width, height.
	public Vector4 clipRange;
}

// Setting the value moves the thumb along the slider's length and sends functionName with the
// value to eventReceiver.
public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public Transform thumb;
	public float length = 200f;
	float value;

	public float sliderValue
	{
		get { return value; }
		set
		{
			this.value = Mathf.Clamp01(value);
			if (thumb != null) thumb.localPosition = new Vector3((this.value - 0.5f) * length, thumb.localPosition.y, thumb.localPosition.z);
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, this.value, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UIScrollBar : UIWidget
{
	public float scrollValue;
}

// A panel whose momentum moves its content vertically behind a clip area that stays in place:
// clipRange, taken at the panel's rest position.
public class UIDraggablePanel : MonoBehaviour
{
	public enum ShowCondition { Always, OnlyIfNeeded }

	public UIScrollBar verticalScrollBar;
	public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
	public Vector3 currentMomentum = Vector3.zero;
	const float momentumDamping = 0.9f;

	// The lowest and highest point of the shown widgets, relative to the panel.
	void Extent(out float low, out float high)
	{
		low = high = 0;
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
		{
			float y = w.transform.position.y - transform.position.y;
			low = Mathf.Min(low, y - w.transform.localScale.y / 2);
			high = Mathf.Max(high, y + w.transform.localScale.y / 2);
		}
	}

	// The content is taller than the panel's clip area.
	public bool shouldMoveVertically
	{
		get
		{
			UIPanel panel = GetComponent<UIPanel>();
			float low, high;
			Extent(out low, out high);
			return panel != null && high - low > panel.clipRange.w;
		}
	}

	// The panel heights at which the content's top stands at the clip's top (the start) and its
	// bottom at the clip's bottom (the end, where the last row is in view).
	void Range(out float start, out float end)
	{
		Vector4 clip = GetComponent<UIPanel>().clipRange;
		float low, high;
		Extent(out low, out high);
		start = clip.y + clip.w / 2 - high;
		end = Mathf.Max(start, clip.y - clip.w / 2 - low);
	}

	// 0 at the start, 1 at the end.
	public void UpdateScrollbars(bool recalculateBounds)
	{
		if (verticalScrollBar == null) return;
		float start, end;
		Range(out start, out end);
		verticalScrollBar.scrollValue = end > start ? Mathf.Clamp01((transform.localPosition.y - start) / (end - start)) : 0f;
	}

	public bool RestrictWithinBounds(bool instant)
	{
		float start, end;
		Range(out start, out end);
		Vector3 p = transform.localPosition;
		float y = Mathf.Clamp(p.y, start, end);
		if (y == p.y) return false;
		p.y = y;
		transform.localPosition = p;
		return true;
	}

	void Update()
	{
		if (currentMomentum.magnitude < 0.001f) return;
		transform.localPosition += currentMomentum;
		currentMomentum *= momentumDamping;
		RestrictWithinBounds(true);
		UpdateScrollbars(false);
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once }

	public delegate void OnFinished(UITweener tween);

	public Style style = Style.Once;
	public float duration = 1f;
	public float delay;
	public OnFinished onFinished;

	float factor;
	float waited;
	bool forward = true;

	protected abstract void OnUpdate(float factor);

	public void Reset()
	{
		factor = forward ? 0f : 1f;
		waited = 0;
		OnUpdate(factor);
	}

	public void Play(bool forward)
	{
		this.forward = forward;
		enabled = true;
	}

	void Update()
	{
		waited += Time.deltaTime;
		if (waited < delay) return;
		float step = duration > 0 ? Time.deltaTime / duration : 1f;
		factor = Mathf.Clamp01(factor + (forward ? step : -step));
		bool finished = factor == 1f || factor == 0f;
		OnUpdate(factor);
		if (finished)
		{
			enabled = false;
			if (onFinished != null) onFinished(this);
		}
	}

	// Gets or adds the tween, cleared of an earlier finish callback.
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.delay = 0;
		comp.onFinished = null;
		comp.forward = true;
		comp.factor = 0;
		comp.waited = 0;
		comp.enabled = true;
		return comp;
	}
}

// Tweens the alpha of the widgets on its object.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float alpha
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.alpha : 1f; }
		set { foreach (UIWidget w in GetComponents<UIWidget>()) w.alpha = value; }
	}

	protected override void OnUpdate(float factor) { alpha = Mathf.Lerp(from, to, factor); }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.alpha;
		comp.to = alpha;
		if (duration <= 0)
		{
			comp.alpha = alpha;
			comp.enabled = false;
		}
		return comp;
	}
}

public static class NGUITools
{
	// Switches the object with everything below it.
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActiveRecursively(state);
	}

	public static void SetActiveChildren(GameObject go, bool state)
	{
		for (int i = 0; i < go.transform.childCount; i++) SetActive(go.transform.GetChild(i).gameObject, state);
	}
}
