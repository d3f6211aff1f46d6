// Stand-in for the Zucks ad network's banner component: shows nothing; logs Show and Hide.
using UnityEngine;

public class ZucksAdNetworkBanner : MonoBehaviour
{
	/// <summary>Both arguments may be null (the callers pass null, null): no anchor, no frame.</summary>
	public void Show(Transform anchor, Transform frame) { Debug.Log("[ads] Zucks banner Show"); }

	public void Hide() { Debug.Log("[ads] Zucks banner Hide"); }
}
