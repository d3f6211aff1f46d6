// Stand-in for the Zucks ad network's interstitial component: shows nothing; polling reports no event.
using UnityEngine;

public class ZucksAdNetworkInterstitial : MonoBehaviour
{
	public const int CALLBACK_CLICKED = 0;
	public const int CALLBACK_CLOSED = 1;
	public const int CALLBACK_COMPLETED = 2;

	bool bPolled;

	/// <summary>The event since the last poll, or -1 for none; the stand-in never has one.</summary>
	public int InterstitialCallback()
	{
		if (!bPolled)
		{
			bPolled = true;
			Debug.Log("[ads] Zucks interstitial polled");
		}
		return -1;
	}

	public void HideInterstitial() { Debug.Log("[ads] Zucks interstitial Hide"); }
}
