/*
 * Holds the static button lock and the scene changes that buttons trigger. MsButtonFlg wraps the
 * static ButtonFlg that AppButtonManager reads and clears. Most scene methods are coroutines that
 * wait waitTime (0.7 s) before calling Application.LoadLevel, so they only take effect when run
 * with StartCoroutine. The help panel is toggled through the static itapCnt and resHelpPanel,
 * which stay shared across instances.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;
using System.Collections.Generic;
public class BtnActController : MonoBehaviour {
	
	float waitTime = 0.7f;

	GameObject HelpPanel;
	public static GameObject resHelpPanel;
	GameObject UIPanel;
	/// <summary>
	/// 0 means the help panel is closed and 1 means it is open.
	/// </summary>
	public static int itapCnt;

	/// <summary>
	/// Static, so a single lock covers every button in every scene until it is set back to true.
	/// </summary>
	private static bool ButtonFlg		= true;

	public static bool MsButtonFlg
	{
		get	{return ButtonFlg;}
		set	{ButtonFlg = value;}
	}


	// Use this for initialization
	void Start () {
		// A new scene starts with the help panel closed.
		itapCnt = 0;
	}
	
	public IEnumerator gameSceneMove(){
		MsButtonFlg = true;
		yield return new WaitForSeconds (waitTime);
		// Goes to the stage after the last cleared one, capped at 10. Example: cleared 4 loads
		// Room005; cleared 10 gives 11, which is capped to Room010. "000" pads the number to three
		// digits.
		GameinfoScript.challengeStageNum = GameinfoScript.getClearStage()+1;
		if(GameinfoScript.challengeStageNum > 10){
			GameinfoScript.challengeStageNum = 10;
		}
		Application.LoadLevel("Room"+GameinfoScript.challengeStageNum.ToString("000"));
	}

	/// <returns>The scene move.</returns>
	/// <param name="stageNum">Stage number.</param>
	public IEnumerator gameSceneMove(int stageNum){
		yield return new WaitForSeconds (waitTime);
		if(stageNum > 10){
			stageNum = 10;
		}
		// A stage beyond the first uncleared one leads to Title. Example: with 2 cleared, stage 3
		// loads Room003 and stage 5 loads Title.
		if(stageNum <= GameinfoScript.getClearStage()+1){
			GameinfoScript.challengeStageNum = stageNum;
			Application.LoadLevel("Room"+stageNum.ToString("000"));
		}else{
			Application.LoadLevel("Title");

		}
	}
	
	public IEnumerator mainSceneMove(){
		yield return new WaitForSeconds (waitTime);
		Application.LoadLevel("MainScene");
	}

	public IEnumerator roomSelectMove(){
		yield return new WaitForSeconds (waitTime);
		Application.LoadLevel("RoomSelectScene");

		// These lines run right after the LoadLevel call in the same step. Non-forced calls leave
		// BGM slots flagged to be kept playing.
		MsButtonFlg = true;

		AudioManager.instance._BGM_StopALL(false);
		AudioManager.instance._BGM_DestroyALL(false);


	}
	public void hintMove(){
		Application.LoadLevel("HintScene");

	}	
	public IEnumerator homeMove(){
		yield return new WaitForSeconds (waitTime);
		Application.LoadLevel("Title");
	}
	public IEnumerator gallerySceneMove(){
		yield return new WaitForSeconds (waitTime);
		Application.LoadLevel("GalleryScene");
		MsButtonFlg = true;
	}
	
	public IEnumerator nextStageMove(){
		yield return new WaitForSeconds (waitTime);
		int nextStage = GameinfoScript.challengeStageNum;
		
		Application.LoadLevel("StageStart");
		
	}

	public void moreAppMove(){
		//広告呼出合体
		AdsManager.instance.ctrlShowWall ();
	}

	
	public void callAppliPromotion(){
		// Calls the Java plugin's static showWall with the current Android activity, then disposes
		// the three JNI references.
		AndroidJavaClass cls = new AndroidJavaClass("com.amoad.amoadsdk.unity.WallPlugin");
		AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
		cls.CallStatic("showWall",activity);
		activity.Dispose();
		player.Dispose();
		cls.Dispose();
	}	
	
	public void showHelp(){
		UIPanel = GameObject.Find("Panel");

		// Odd taps open the help panel and even taps close it; Start and delHelpObj set the count
		// back to 0.
		itapCnt++;
		if(itapCnt == 1){
			// The panel is created under the object named "Panel".
			resHelpPanel = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/GameSecne/HelpPanelTop",UIPanel.transform);
		}else{
			Destroy (resHelpPanel);
			resHelpPanel = null;
			Resources.UnloadUnusedAssets ();
			itapCnt =0;
		}
	}
	protected void ajustInstantiateObj(GameObject ajustObj, GameObject parentObj,Vector3 pos)
	{
		ajustObj.transform.parent = parentObj.transform;
		// The object is reparented and given a fixed scale of 0.74.
		ajustObj.transform.localScale = new Vector3 (0.74f, 0.74f, 0.74f);
		ajustObj.transform.localPosition = pos;
	}
	
	public void delHelpObj(){
		Destroy(resHelpPanel);
		resHelpPanel = null;
		Resources.UnloadUnusedAssets();
		itapCnt = 0;
	}
	
}
