// Stand-in for the SocialConnector sharing plugin: opens no share sheet; logs what would be shared.
using UnityEngine;

public static class SocialConnector
{
	public static void Share(string text, string url, string imagePath)
	{
		Debug.Log("[share] text=\"" + text + "\" url=\"" + url + "\" image=" + imagePath);
	}
}
