// Stand-in for NGUI's UITweener (base of TweenAlpha and TweenScale): plays from -> to over game time once, then disables itself.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float delay = 0f;

	private float mTime;        // game time since the tween (re)started, delay included
	private bool mFinished;

	/// <summary>Sets the tweened value at factor f (0 = from, 1 = to).</summary>
	protected abstract void Apply(float f);

	protected virtual void OnEnable()
	{
		// Enabled again after it ran to the end: play once more from the start.
		if (mFinished) Restart();
	}

	protected virtual void Update()
	{
		mTime += Time.deltaTime;
		if (mTime < delay) return;
		float f = duration > 0f ? Mathf.Clamp01((mTime - delay) / duration) : 1f;
		Apply(f);
		if (f >= 1f)
		{
			mFinished = true;
			enabled = false;
		}
	}

	/// <summary>Rewinds to time 0 and shows the from value.</summary>
	public void ResetToBeginning()
	{
		Restart();
		Apply(0f);
	}

	/// <summary>Enables the tween and plays it from the start.</summary>
	public void PlayForward()
	{
		Restart();
		enabled = true;
	}

	protected void Restart()
	{
		mTime = 0f;
		mFinished = false;
	}
}
