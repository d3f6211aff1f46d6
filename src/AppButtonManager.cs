/*
 * Handles a tap on a UI button. When the shared BtnActController.MsButtonFlg allows it, the tap
 * locks all buttons and GameManager.bTapOKFlg, plays an optional voice and sound, and starts
 * waitForBtnAction. That coroutine plays the TweenScale for 0.3 s, optionally covers the screen
 * with a BlackOut prefab for 1 s, and sends functionName to the target by SendMessage. After
 * another 0.8 s it restores both flags. With the blackout on, the lock lasts about 2.1 s.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (BoxCollider))]
[RequireComponent(typeof(UISprite))]

public class AppButtonManager : MonoBehaviour 
{
	public	GameObject	TargetObj;
	GameManager gameManagerObj;
	public string 		functionName;
	public string		PlaySound;
	public string		PlayVoice;
	/// <summary>
	/// Passed as the argument only when above 0; with 0 or less, the method is called without one.
	/// </summary>
	public int			intArgument		= 0;
	public bool			BrackOutFlg		= true;

	//TweenScale参照
	TweenScale TwS;
	GameObject goBlackOut;


	void OnClick () 
	{
		if (BtnActController.MsButtonFlg){
			// An empty functionName ignores the tap before any lock is taken.
			if (string.Empty == functionName)
				return;

			gameManagerObj = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
			gameManagerObj.bTapOKFlg = false;
			BtnActController.MsButtonFlg = false;


			if (null != GetComponent<TweenScale>())
			{
				TwS = GetComponent<TweenScale>();
			}


			if(null == TargetObj)
			{
				// Falls back to the object tagged GameManager when no target was assigned.
				TargetObj = GameObject.FindGameObjectWithTag("GameManager");
			}
			if(0 < PlayVoice.Length)
			{
				AudioManager.instance._VOICE_Play(PlayVoice, false, true);
			}
			if(0 < PlaySound.Length)
			{
				AudioManager.instance._SE_Play(PlaySound, false);
			}
			
			StartCoroutine("waitForBtnAction");
		}
	}
	
	private IEnumerator waitForBtnAction()
	{
		if (TwS != null)
		{
			TwS.ResetToBeginning();
            TwS.enabled = true;
			yield return new WaitForSeconds (0.3f);
			TwS.enabled = false;
            TwS = null;
		}

		//ブラックアウト挿入
		if (BrackOutFlg)
		{
			goBlackOut = MyLibrary.MyMethod._ObjectInstanceStartRetrun("Prefabs/BlackOut", GameObject.FindGameObjectWithTag("MainPanel").transform);
			yield return new WaitForSeconds (1f);
		}

		if(null != TargetObj)
		{
			if(0 < intArgument)
			{
				TargetObj.SendMessage(functionName, intArgument);
			}
			else
			{
				TargetObj.SendMessage(functionName);
			}
		}
		else
		{
			gameObject.SendMessage(functionName);
		}

        // Without the blackout, buttons unlock right after the message, while bTapOKFlg still
        // waits the 0.8 s below.
        if (!BrackOutFlg)
        {
            BtnActController.MsButtonFlg = true;
        }
        
        yield return new WaitForSeconds (0.8f);

		//ブラックアウト消す
		Destroy(goBlackOut);
		goBlackOut = null;

		BtnActController.MsButtonFlg = true;
		
		gameManagerObj.bTapOKFlg = true;
	}
}
