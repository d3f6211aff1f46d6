/*
 * Grants the video reward. For any zone name, it finds GameManager and adds one super fever
 * through GameDataMng. It closes the movie panel, shows a message after 1 s, and destroys both
 * fever buttons, which Invoke rebuilds 0.25 s later.
 */
using UnityEngine;

public class VideoReward : MonoBehaviour
{
	GameManager gameManagerObj;
	FeverTimeManager                feverTimeManagerObj;
	GameDataMng gDM;

	public void setVideoRewardUnity(string strUseZoneName = null)
	{
		Debug.Log("strUseZoneName => " + strUseZoneName);
		
		gameManagerObj = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
		
		switch(strUseZoneName)
		{
		// Both cases run the same reward, so any name, including null, grants it.
		case "feverTime ":
			setVideoRewardFairy();
			break;
		default :
			setVideoRewardFairy();
			break;	
		}
		
	}
	void APWebDataReward(string APresponseText)
	{
	}
	void setVideoRewardFairy()
	{
		Debug.Log("Video Reward Success");
		
		feverTimeManagerObj	=	gameManagerObj.GetComponent<FeverTimeManager>();
		gDM	=	gameManagerObj.GetComponent<GameDataMng>();
		
		feverTimeManagerObj.Invoke("showAddMsg", 1f);
		feverTimeManagerObj.delMoviePanel();
		gDM.calucSuperFeverNum(1);
		Destroy(feverTimeManagerObj.goSuperFeverBtn);
		feverTimeManagerObj.goSuperFeverBtn	=	null;
		feverTimeManagerObj.Invoke("setSuperFeverBtn", 0.25f);
		Destroy(feverTimeManagerObj.goFeverBtn);
		feverTimeManagerObj.goFeverBtn	=	null;
		feverTimeManagerObj.Invoke("setFeverBtn", 0.25f);
	}
}
