// Stand-in for NGUI's UILabel: keeps the text the scripts set; draws nothing.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
	public int maxLineCount;

	public override string Describe()
	{
		string s = string.IsNullOrEmpty(text) ? ""
			: "text=\"" + text.Replace("\r", "").Replace("\n", "\\n") + "\"";
		return Join(s, base.Describe());
	}
}
