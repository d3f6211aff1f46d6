// Stand-in for the web view plugin's WebViewManager: opens no view; logs what it is asked to show and hide.
using UnityEngine;

public class WebViewManager
{
	static WebViewManager s_instance;

	/// <summary>Created on first use.</summary>
	public static WebViewManager instance
	{
		get { return s_instance ?? (s_instance = new WebViewManager()); }
	}

	/// <summary>The URL shown, or null while hidden.</summary>
	public string url { get; private set; }

	public void setShow(string url, int left, int top, int right, int bottom)
	{
		this.url = url;
		Debug.Log("[webview] show " + url + " margins=" + left + "," + top + "," + right + "," + bottom);
	}

	public void setHide()
	{
		url = null;
		Debug.Log("[webview] hide");
	}
}
