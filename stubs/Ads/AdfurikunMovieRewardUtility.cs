// Stand-in for the Adfurikun movie reward SDK's utility: plays no video; reports each movie as watched to the end.
using System.Collections;
using UnityEngine;

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
	public enum ADF_MovieStatus { PREPARE_SUCCESS, PLAYING, FINISHED, REWARD, CLOSE, PLAY_FAILURE }

	GameObject goSrc;

	public void setMovieRewardSrcObject(GameObject src) { goSrc = src; }

	/// <summary>Sends MovieRewardCallback(ArrayList{status, code, message}) to the source object for
	/// PLAYING, FINISHED, REWARD and CLOSE, as a movie watched to the end would.</summary>
	public void playMovieReward()
	{
		Debug.Log("[ads] playMovieReward");
		if (goSrc == null)
		{
			Debug.LogWarning("[ads] playMovieReward: no source object set");
			return;
		}
		ADF_MovieStatus[] seq = { ADF_MovieStatus.PLAYING, ADF_MovieStatus.FINISHED, ADF_MovieStatus.REWARD, ADF_MovieStatus.CLOSE };
		foreach (ADF_MovieStatus s in seq)
			goSrc.SendMessage("MovieRewardCallback", new ArrayList { (int)s, "", s.ToString() });
	}

	public void reloadMovieReward() { Debug.Log("[ads] reloadMovieReward"); }
}
