// Stand-in for NGUI's UIRoot: keeps the height limits NGUI_PanelScalable reads; scales nothing.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int minimumHeight = 320;
	public int maximumHeight = 1536;
}
