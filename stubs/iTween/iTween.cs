// Stand-in for the iTween tween library: MoveTo / ShakePosition on transform.localPosition over game time.
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }
	public enum LoopType { none, loop, pingPong }

	private enum Kind { Move, Shake }

	private Kind mKind;
	private float mTime = 1f;
	private float mDelay;
	private LoopType mLoop = LoopType.none;
	private float? mX, mY, mZ;   // MoveTo targets, ShakePosition amounts
	private Vector3[] mPath;

	private float mElapsed;      // game time since the call, delay included
	private bool mStarted;       // the delay has passed and the start position is taken
	private bool mDone;
	private Vector3 mStart, mEnd;
	private float[] mSegLen;
	private float mPathLen;

	/// <summary>Builds the argument table from key, value pairs.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("iTween.Hash: odd number of arguments (" + args.Length + ")");
			return h;
		}
		for (int i = 0; i < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	/// <summary>Moves target to x/y/z (missing ones kept), or along "path", over "time" seconds.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Move);
	}

	/// <summary>Jiggles target by up to x/y/z for "time" seconds, then puts it back.</summary>
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Shake);
	}

	private static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		if (target == null) { Debug.LogError("iTween." + kind + ": no target"); return; }
		if (args == null) args = new Hashtable();

		// A new tween of the same kind replaces the one running on the object.
		foreach (iTween old in target.GetComponents<iTween>())
			if (old != null && !old.mDone && old.mKind == kind) old.Stop();

		iTween tw = target.AddComponent<iTween>();
		tw.mKind = kind;
		tw.mTime = GetFloat(args, "time") ?? 1f;
		tw.mDelay = GetFloat(args, "delay") ?? 0f;
		tw.mX = GetFloat(args, "x");
		tw.mY = GetFloat(args, "y");
		tw.mZ = GetFloat(args, "z");
		tw.mLoop = GetEnum(args, "looptype", LoopType.none);
		// Shake amounts are world units unless "isLocal" is true: into the parent's local units.
		if (kind == Kind.Shake && !(Get(args, "isLocal") is bool local && local))
		{
			Vector3 scale = Vector3.one;
			for (Transform t = target.transform.parent; t != null; t = t.parent) scale = Vector3.Scale(scale, t.localScale);
			tw.mX /= scale.x;
			tw.mY /= scale.y;
			tw.mZ /= scale.z;
		}
		if (kind == Kind.Move && Has(args, "path"))
		{
			tw.mPath = Get(args, "path") as Vector3[];
			if (tw.mPath == null) Debug.LogError("iTween.MoveTo: \"path\" is not a Vector3[]");
		}
	}

	private void Update()
	{
		if (mDone) return;
		mElapsed += Time.deltaTime;
		if (mElapsed < mDelay) return;
		if (!mStarted) Begin();

		float t = mElapsed - mDelay;
		if (mKind == Kind.Shake)
		{
			if (t >= mTime) { transform.localPosition = mStart; Finish(); return; }
			transform.localPosition = new Vector3(
				mStart.x + Jiggle(mX), mStart.y + Jiggle(mY), mStart.z + Jiggle(mZ));
			return;
		}

		float phase = mTime > 0f ? t / mTime : float.PositiveInfinity;
		float u;
		bool end = false;
		if (mLoop == LoopType.pingPong && mTime > 0f)
		{
			float c = phase % 2f;
			u = c <= 1f ? c : 2f - c;
		}
		else if (mLoop == LoopType.loop && mTime > 0f)
		{
			u = phase % 1f;
		}
		else
		{
			u = Mathf.Clamp01(phase);
			end = u >= 1f;
		}
		transform.localPosition = end ? At(1f) : At(u);
		if (end) Finish();
	}

	private void Begin()
	{
		mStarted = true;
		mStart = transform.localPosition;
		if (mKind != Kind.Move) return;
		mEnd = new Vector3(mX ?? mStart.x, mY ?? mStart.y, mZ ?? mStart.z);
		if (mPath != null && mPath.Length > 0)
		{
			mSegLen = new float[mPath.Length - 1];
			mPathLen = 0f;
			for (int i = 0; i < mSegLen.Length; i++)
			{
				mSegLen[i] = Vector3.Distance(mPath[i], mPath[i + 1]);
				mPathLen += mSegLen[i];
			}
		}
	}

	/// <summary>The position at fraction u (0..1) of the move.</summary>
	private Vector3 At(float u)
	{
		if (mPath == null) return Lerp(mStart, mEnd, u);
		if (mPath.Length == 0) return mStart;
		float d = u * mPathLen;
		for (int i = 0; i < mSegLen.Length; i++)
		{
			if (d <= mSegLen[i] || i == mSegLen.Length - 1)
				return Lerp(mPath[i], mPath[i + 1], mSegLen[i] > 0f ? Mathf.Clamp01(d / mSegLen[i]) : 1f);
			d -= mSegLen[i];
		}
		return mPath[mPath.Length - 1];
	}

	private static float Jiggle(float? amount)
	{
		float a = Mathf.Abs(amount ?? 0f);
		return a > 0f ? UnityEngine.Random.Range(-a, a) : 0f;
	}

	private static Vector3 Lerp(Vector3 a, Vector3 b, float f)
	{
		return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
	}

	/// <summary>Ends a tween that another of its kind replaces; a shake first puts the object back.</summary>
	private void Stop()
	{
		if (mKind == Kind.Shake && mStarted) transform.localPosition = mStart;
		Finish();
	}

	private void Finish()
	{
		mDone = true;
		Destroy(this);
	}

	// --- argument table look-ups (keys ignore case) ---

	private static bool Has(Hashtable h, string key)
	{
		foreach (object k in h.Keys)
			if (k is string s && string.Equals(s, key, StringComparison.OrdinalIgnoreCase)) return true;
		return false;
	}

	private static object Get(Hashtable h, string key)
	{
		foreach (DictionaryEntry e in h)
			if (e.Key is string s && string.Equals(s, key, StringComparison.OrdinalIgnoreCase)) return e.Value;
		return null;
	}

	private static float? GetFloat(Hashtable h, string key)
	{
		object v = Get(h, key);
		if (v == null) return null;
		try { return Convert.ToSingle(v, CultureInfo.InvariantCulture); }
		catch (Exception) { Debug.LogError("iTween: \"" + key + "\" is not a number: " + v); return null; }
	}

	private static T GetEnum<T>(Hashtable h, string key, T fallback) where T : struct
	{
		object v = Get(h, key);
		if (v is T t) return t;
		if (v is string s && Enum.TryParse(s, true, out T parsed)) return parsed;
		if (v != null) Debug.LogWarning("iTween: unknown " + key + " " + v + "; using " + fallback);
		return fallback;
	}
}
