// Stand-in for NGUI's TweenAlpha: fades the alpha of the widgets on its object over game time.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Apply(float f)
	{
		float a = f >= 1f ? to : from + (to - from) * f;
		foreach (UIWidget w in gameObject.GetComponents<UIWidget>()) w.alpha = a;
	}

	/// <summary>Fades go's widgets from their current alpha to alpha over duration seconds.</summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tw = go.GetComponent<TweenAlpha>();
		if (tw == null) tw = go.AddComponent<TweenAlpha>();
		UIWidget w = go.GetComponent<UIWidget>();
		tw.from = w != null ? w.alpha : 1f;
		tw.to = alpha;
		tw.duration = duration;
		tw.Restart();
		tw.enabled = true;
		return tw;
	}
}
