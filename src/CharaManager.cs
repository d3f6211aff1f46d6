/*
 * Stores a clip name through changeAnimationName and plays it on Am through playAnimation; it can
 * also stop Am or play the karakara sound.
 */
using UnityEngine;

public class CharaManager : MonoBehaviour {
	private GameObject masterObj;
	[System.NonSerialized] public string AnimeName;
	public Animation Am;
	
	public void changeAnimationName(string animeName){
		AnimeName = animeName;
	}
	
	public void StopAnimation()
	{
		Am.Stop();
	}
	
	public void playAnimation(){
		Am.Play(AnimeName);
	}
	
	public void playKarakara(){
		AudioManager.instance._SE_Play("karakara",false);
	}
  
}
