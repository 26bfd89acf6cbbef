// Small working replacement for the NGUI widgets and tweens that the scripts use (no registry serves
// NGUI): a widget's colour, a label's text, and tweens that move a value frame by frame.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
}

public class UILabel : UIWidget {
	public string text = string.Empty;
}

public class UI2DSprite : UIWidget {
}

/// <summary>Moves its value from where it was at Begin to the target over the duration, then stops.</summary>
public abstract class UITweener : MonoBehaviour {
	float duration, elapsed;

	protected UIWidget widget { get { return GetComponent<UIWidget>(); } }

	/// <summary>Adds the tween to go, or reuses the one that is there, and starts it again.</summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener, new() {
		T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
		tween.duration = duration;
		tween.elapsed = 0;
		tween.enabled = true;
		return tween;
	}

	protected abstract void Sample(float factor);

	protected void Update() {
		elapsed += Time.deltaTime;
		float factor = duration > 0 ? Math.Min(1, elapsed / duration) : 1;
		Sample(factor);
		enabled = factor < 1;
	}
}

public class TweenPosition : UITweener {
	Vector3 from, to;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos) {
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.from = go.transform.localPosition;
		tween.to = pos;
		return tween;
	}

	protected override void Sample(float factor) {
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}

public class TweenScale : UITweener {
	Vector3 from, to;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale) {
		TweenScale tween = Begin<TweenScale>(go, duration);
		tween.from = go.transform.localScale;
		tween.to = scale;
		return tween;
	}

	protected override void Sample(float factor) {
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

public class TweenColor : UITweener {
	Color from, to;

	public Color value { set { widget.color = value; } }

	public static TweenColor Begin(GameObject go, float duration, Color color) {
		TweenColor tween = Begin<TweenColor>(go, duration);
		tween.from = tween.widget.color;
		tween.to = color;
		return tween;
	}

	protected override void Sample(float factor) {
		value = Color.Lerp(from, to, factor);
	}
}

public class TweenAlpha : UITweener {
	float from, to;

	public float value { set { widget.color.a = value; } }

	public static TweenAlpha Begin(GameObject go, float duration, float alpha) {
		TweenAlpha tween = Begin<TweenAlpha>(go, duration);
		tween.from = tween.widget.color.a;
		tween.to = alpha;
		return tween;
	}

	protected override void Sample(float factor) {
		value = from + (to - from) * factor;
	}
}
