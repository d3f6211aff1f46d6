// Stand-in for NGUI's UIRoot: keeps the height limits NGUI_PanelScalable reads and, as the kit does,
// scales its object to 2/height (the screen's height within the limits), so world units are the kit's.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int minimumHeight = 320;
	public int maximumHeight = 1536;

	void Start()
	{
		float s = 2f / Mathf.Clamp(Screen.height, minimumHeight, maximumHeight);
		transform.localScale = new Vector3(s, s, s);
	}
}
