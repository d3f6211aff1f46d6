// Stand-in for NGUI's TweenScale: moves transform.localScale from -> to over game time.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from = new Vector3(1f, 1f, 1f);
	public Vector3 to = new Vector3(1f, 1f, 1f);

	protected override void Apply(float f)
	{
		if (f >= 1f) { transform.localScale = to; return; }
		transform.localScale = new Vector3(
			from.x + (to.x - from.x) * f,
			from.y + (to.y - from.y) * f,
			from.z + (to.z - from.z) * f);
	}
}
