// Stand-in for NGUI's UISprite: keeps the state the scripts set (sprite name, fill); draws nothing.
using UnityEngine;

public class UISprite : UIWidget
{
	public string spriteName = "";

	[SerializeField] private float mFillAmount = 1f;

	/// <summary>Filled portion, clamped to 0..1.</summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	/// <summary>Would size the sprite to its texture; nothing to size here.</summary>
	public void MakePixelPerfect() { }

	public override string Describe()
	{
		string s = string.IsNullOrEmpty(spriteName) ? "" : "sprite=" + spriteName;
		s = Join(s, base.Describe());
		if (Fmt(mFillAmount) != "1.00") s = Join(s, "fill=" + Fmt(mFillAmount));
		return s;
	}
}
