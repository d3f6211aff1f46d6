/*
 * Plays looping background music and single sound effects from clips loaded under Resources, using
 * two AudioSources that Awake adds to this object and reaches through the static instance.
 */
using UnityEngine;

public class AudioManagerBk : MonoBehaviour {
	
	public static AudioManagerBk instance;
	[System.NonSerialized]
	public AudioSource BGMsource;
	AudioSource SEsource;
	
	void Awake(){
		instance = this;
		
		if(!BGMsource) {
			BGMsource = gameObject.AddComponent<AudioSource>();
		}
		
		if(!SEsource) {
			SEsource = gameObject.AddComponent<AudioSource>();
		}
	}
	
	
	public void stopSound( ){
	}
	
	public void playBGM ( string strSoundName = "" ){
		stopSound();
		BGMsource.loop = true;
		BGMsource.Stop();
		BGMsource.clip = Resources.Load("Bgm/"+strSoundName) as AudioClip;
		BGMsource.Play();
		
		
	}
	
	public void playSE ( string strSEName = "" ,bool isLoop = false){
		// One source serves every effect, so each call stops whatever effect is still playing.
		SEsource.loop = isLoop;
		SEsource.Stop();
		SEsource.clip = Resources.Load("SE/"+strSEName) as AudioClip;
		SEsource.Play();
	}
}
