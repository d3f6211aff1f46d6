// Stand-in for NGUI's UISpriteAnimation: steps a UISprite through the sprite names that start with a prefix.
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField] protected int mFPS = 30;
	[SerializeField] protected string mPrefix = "";
	[SerializeField] protected bool mLoop = true;
	[SerializeField] protected bool mSnap = true;

	protected UISprite mSprite;
	protected float mDelta = 0f;
	protected int mIndex = 0;
	protected bool mActive = true;
	protected List<string> mSpriteNames = new List<string>();

	private static string[] sAllNames;

	public bool loop { get { return mLoop; } set { mLoop = value; } }

	/// <summary>Setting another prefix rebuilds the frame list.</summary>
	public string namePrefix
	{
		get { return mPrefix; }
		set
		{
			if (mPrefix != value)
			{
				mPrefix = value;
				RebuildSpriteList();
			}
		}
	}

	protected virtual void Start() { RebuildSpriteList(); }

	protected virtual void Update()
	{
		if (mActive && mSpriteNames.Count > 1 && mFPS > 0)
		{
			mDelta += RealTime.deltaTime;
			float rate = 1f / mFPS;
			if (rate < mDelta)
			{
				mDelta = rate > 0f ? mDelta - rate : 0f;
				if (++mIndex >= mSpriteNames.Count)
				{
					mIndex = 0;
					mActive = mLoop;
				}
				if (mActive) ShowFrame();
			}
		}
	}

	/// <summary>Collects the names from Resources/SpriteNames that start with namePrefix, sorted.</summary>
	public void RebuildSpriteList()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		// A fresh list, so a copy made by Instantiate never shares it with its original.
		mSpriteNames = new List<string>();
		string prefix = mPrefix ?? "";
		foreach (string name in AllNames())
			if (name.StartsWith(prefix, StringComparison.Ordinal)) mSpriteNames.Add(name);
		mSpriteNames.Sort(string.CompareOrdinal);
	}

	/// <summary>Rewinds to frame 0 and makes the animation active again.</summary>
	public void ResetToBeginning()
	{
		mActive = true;
		mIndex = 0;
		mDelta = 0f;
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		if (mSpriteNames.Count > 0) ShowFrame();
	}

	private void ShowFrame()
	{
		if (mSprite == null) return;
		mSprite.spriteName = mSpriteNames[mIndex];
		if (mSnap) mSprite.MakePixelPerfect();
	}

	private static string[] AllNames()
	{
		if (sAllNames == null)
		{
			TextAsset list = Resources.Load("SpriteNames") as TextAsset;
			if (list == null) return new string[0];
			List<string> names = new List<string>();
			foreach (string line in list.text.Split('\n'))
			{
				string n = line.Trim();
				if (n.Length > 0) names.Add(n);
			}
			sAllNames = names.ToArray();
		}
		return sAllNames;
	}
}
