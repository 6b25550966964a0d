// Stand-in for NGUI's widgets and tweeners, not the real library: the widgets keep their values and
// draw nothing; the tweeners really move their values over their duration on engine frames.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	public virtual float alpha { get; set; } = 1f;
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public override float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UIButton : MonoBehaviour
{
	public string normalSprite = "";
}

public class UIProgressBar : UIWidget
{
	float _value = 1f;
	public float value { get { return _value; } set { _value = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar { }

/// <summary>Runs from 0 to 1 over duration (after delay) while enabled, then stops (Once), repeats or ping-pongs.</summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }
	public Style style;
	public float duration = 1f, delay;
	public bool ignoreTimeScale = true;
	[System.NonSerialized] float factor, waited, direction = 1f;


	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (waited < delay) { waited += dt; return; }
		factor += direction * (duration > 0f ? dt / duration : 1f);
		bool finished = false;
		if (style == Style.Loop && factor > 1f) factor -= Mathf.Floor(factor);
		else if (style == Style.PingPong && (factor > 1f || factor < 0f)) { factor = factor > 1f ? 2f - factor : -factor; direction = -direction; }
		else if (style == Style.Once && (factor > 1f || factor < 0f)) { factor = Mathf.Clamp01(factor); finished = true; }
		Sample(factor, finished);
		if (finished) enabled = false;
	}

	public void Sample(float f, bool isFinished) { OnUpdate(f, isFinished); }
	protected abstract void OnUpdate(float factor, bool isFinished);

	public void ResetToBeginning() { waited = 0f; factor = direction < 0f ? 1f : 0f; Sample(factor, false); }
	public void PlayForward() { Play(true); }
	public void Play(bool forward) { direction = forward ? 1f : -1f; enabled = true; }
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	public float value { get { var r = GetComponent<UIRect>(); return r != null ? r.alpha : 1f; } set { var r = GetComponent<UIRect>(); if (r != null) r.alpha = value; } }
	protected override void OnUpdate(float f, bool isFinished) { value = Mathf.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
	protected override void OnUpdate(float f, bool isFinished) { value = from * (1f - f) + to * f; }
}

/// <summary>NGUI's per-object event hooks; the host calls them as NGUI's event system would.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public static UIEventListener Get(GameObject go) { return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>(); }
}

public static class NGUITools
{
	/// <summary>Takes every child off the transform and destroys it.</summary>
	public static void DestroyChildren(this Transform t)
	{
		while (t.childCount > 0)
		{
			var child = t.GetChild(0);
			child.parent = null;
			Object.Destroy(child.gameObject);
		}
	}
}
