/*
 * Plays a named clip on Am after a delay; playAnimation must run as a coroutine and takes the
 * delay and clip name as strings.
 */
using UnityEngine;
using System.Collections;

public class AnimationManager : MonoBehaviour {

	public Animation Am;
	
	public IEnumerator playAnimation(string[] argumentArr)
	{
		float fDelayTime = float.Parse(argumentArr[0]);
		string AnimeName = argumentArr[1];
		
		yield return new WaitForSeconds(fDelayTime);
		
		Am.Play(AnimeName);
		
	}


	public void StopAnimation()
	{
		Am.Stop();
	}
}
