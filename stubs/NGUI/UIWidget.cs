// Stand-in for NGUI's UIWidget (base of UISprite and UILabel): keeps depth, color and alpha; draws nothing.
using System.Globalization;
using UnityEngine;

public class UIWidget : MonoBehaviour, IDescribable
{
	public int depth;
	public Color color = new Color(1f, 1f, 1f, 1f);

	/// <summary>The widget's opacity, 0..1, kept in color.a.</summary>
	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = Mathf.Clamp01(value); color = c; }
	}

	public virtual string Describe()
	{
		string s = Fmt(alpha) != "1.00" ? "alpha=" + Fmt(alpha) : "";
		// A tint (the scripts grey out buttons that no longer work).
		if (color.r != 1f || color.g != 1f || color.b != 1f) s = Join(s, "tint=" + Fmt(color.r) + "," + Fmt(color.g) + "," + Fmt(color.b));
		// A disabled widget is not drawn (the doll's eyes until the eyes part comes).
		if (!enabled) s = Join(s, "disabled");
		return s;
	}

	protected static string Fmt(float v)
	{
		return v.ToString("0.00", CultureInfo.InvariantCulture);
	}

	protected static string Join(string a, string b)
	{
		if (string.IsNullOrEmpty(a)) return b ?? "";
		if (string.IsNullOrEmpty(b)) return a;
		return a + " " + b;
	}
}
