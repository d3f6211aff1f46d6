/*
 * Plays the opening music. On request, it marks the opening finished, fades the screen out over
 * one second and loads Title.
 */
using UnityEngine;
using System.Collections;

public class Opening : MonoBehaviour
{
	[SerializeField]
	private GameObject goSceneFadeOut;
	
	void Start()
	{
		AudioManager.instance._BGM_SetData("bgm03",false,1f,true);
		AudioManager.instance._BGM_Play("bgm03");
	}
	
	void Update()
	{
	}
	
	public IEnumerator endOpening(){
		GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameStatusMng>().finishOP();
		TweenAlpha.Begin(goSceneFadeOut, 1.0f, 1.0f);
		yield return new WaitForSeconds(1.0f);
		Application.LoadLevel("Title");
	}
	
	public void goTitle(){
		GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameStatusMng>().finishOP();
		TweenAlpha.Begin(goSceneFadeOut, 1.0f, 1.0f);
		// Invoke gives the same one-second delay as endOpening without needing StartCoroutine, so
		// this can be called as a plain method.
		Invoke("loadTitle", 1.0f);
	}
	
	private void loadTitle(){
		Application.LoadLevel("Title");
	}
};
