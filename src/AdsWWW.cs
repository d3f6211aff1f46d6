/*
 * Loads ad settings for AdsManager. A coroutine first fetches a version number from URL + Ver and
 * compares it with the number stored in PlayerPrefs under the Android dev or pub key, chosen by
 * bModeDev. It then reads the settings JSON either from the copy cached in temporaryCachePath or
 * from URL + Setting; a fresh download is saved to the cache together with its version. The JSON
 * is an array of WWWAdsData: banner entries fill the matching CArr_AdsBanner slot, and inters
 * entries fill the single interstitial data. Failed requests and a completed parse both end in
 * AdsManager.instance.AdAwake.
 */
using System.IO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using LitJson;


public class AdsWWW : MonoBehaviour 
{
	/// <summary>
	/// Besides enabling the log lines, this makes WWWConnectStart delete all four stored version
	/// keys, so the cached version reads as 0 on the next fetch.
	/// </summary>
	public bool bDebugLog = false;

	/// <summary>
	/// Waits until the request finishes or fTimeOut seconds pass, whichever comes first; on timeout
	/// the request is left unfinished, so callers must check isDone and error themselves.
	/// </summary>
	IEnumerator ResponceCheckForTimeOutWWW(WWW www, float fTimeOut) 
	{
		float fRequestTime = Time.time;
		// Polls once per frame. Example: with fTimeOut 5 and the request still running at 5 s, the
		// loop breaks and the caller resumes with isDone false.
		while (false == www.isDone)
			if (Time.time - fRequestTime < fTimeOut)
				yield return null;
			else
				break;

		yield return null;
	}

	public void WWWConnectStart()
	{
		if(bDebugLog)
		{
			Debug.Log("WWWConnectStart");
			PlayerPrefs.DeleteKey("AdsVer_AndroidDev");
			PlayerPrefs.DeleteKey("AdsVer_iOSDev");
			PlayerPrefs.DeleteKey("AdsVer_AndroidPub");
			PlayerPrefs.DeleteKey("AdsVer_iOSPub");	
		}
		// The coroutine is started by name, so it can also be stopped by the same string.
		StartCoroutine("scWWWConnectStart");
	}


	IEnumerator scWWWConnectStart()
	{
		string strAdsParse = null;
		List<WWWAdsData> adsList = new List<WWWAdsData>();

		if(bDebugLog)
		{
			Debug.Log("Ver ConnectURL => " + AdsManager.instance.C_AdsWWWInfo.URL + AdsManager.instance.C_AdsWWWInfo.Ver);	
		}


		// The response body must be a plain integer, because it is passed straight to int.Parse
		// below.
		WWW wwwVer = new WWW(AdsManager.instance.C_AdsWWWInfo.URL + AdsManager.instance.C_AdsWWWInfo.Ver);

		int iFileVer = 0;
		int iServerVer = 0;
		// Only the Android keys are read here, split by dev or public mode; the same key is
		// written after a download.
		if(AdsManager.instance.C_AdsWWWInfo.bModeDev)
		{
			iFileVer = PlayerPrefs.GetInt("AdsVer_AndroidDev", 0);
		}
		else
		{
			iFileVer = PlayerPrefs.GetInt("AdsVer_AndroidPub", 0);		
		}
		
		if(bDebugLog)
		{
			Debug.Log("iFileVer => " + iFileVer);
		}

		// bChkLocal asks for the cache to be tried first; bFileLoad records whether that read
		// succeeded, and when it is false the settings are downloaded.
		bool bChkLocal = false;
		bool bFileLoad = false;

		yield return StartCoroutine(ResponceCheckForTimeOutWWW(wwwVer, AdsManager.instance.C_AdsWWWInfo.fTimeOut));
		if (!wwwVer.isDone || wwwVer.error != null)
		{
			if(bDebugLog)
			{
				Debug.Log("Ver Connect Failded");	
			}
			// With no server version and no cached version there is nothing to load, so AdsManager
			// starts with its existing settings and the coroutine ends.
			if(0 == iFileVer)
			{
				AdsManager.instance.AdAwake();
				yield break;
			}
			// When the server is unreachable but a version is cached, that version is treated as
			// current and the cache is tried; if the cache read also fails, a download that
			// succeeds stores this same number again.
			iServerVer = iFileVer;
			bChkLocal = true;
		}
		else
		{
			if(bDebugLog)
			{
				Debug.Log("Ver Connect Success");	
			}
			// Non-numeric text makes int.Parse throw, which ends the coroutine before AdAwake.
			iServerVer = int.Parse(wwwVer.text);
			// Example: stored 3, server 3 loads from the cache; stored 3, server 4 leaves
			// bChkLocal false and downloads the settings.
			if(iServerVer <= iFileVer)
			{
				if(bDebugLog)
				{
					Debug.Log("Local Success Start");	
				}
				bChkLocal = true;
			}
		}
		
		if(true == bChkLocal)
		{
			if(bDebugLog)
			{
				Debug.Log("Local FilePath => file://" + Application.temporaryCachePath + "/" + AdsManager.instance.C_AdsWWWInfo.Setting);	
			}
			// The download below names its file after the last segment of its URL, which matches
			// this path when Setting has no folder part.
			WWW www = new WWW("file://" + Application.temporaryCachePath + "/" + AdsManager.instance.C_AdsWWWInfo.Setting);

			yield return StartCoroutine(ResponceCheckForTimeOutWWW(www, AdsManager.instance.C_AdsWWWInfo.fTimeOut));
			if (!www.isDone || www.error != null)
			{			
				if(bDebugLog)
				{
					Debug.Log("Local Connect Failed");	
				}
				
				bFileLoad = false;
			}
			else
			{
				if(bDebugLog)
				{
					Debug.Log("Local Connect Success");	
				}
				
				bFileLoad = true;

				strAdsParse = www.text;
				if(bDebugLog)
				{
					Debug.Log(strAdsParse);
				}
			}
		}
		
		// Reached when the server version is newer or when the cache could not be read.
		if(false == bFileLoad)
		{
			if(bDebugLog)
			{
				Debug.Log("Json ConnectURL => " + AdsManager.instance.C_AdsWWWInfo.URL + AdsManager.instance.C_AdsWWWInfo.Setting);	
			}
			WWW www = new WWW(AdsManager.instance.C_AdsWWWInfo.URL + AdsManager.instance.C_AdsWWWInfo.Setting);
			
			yield return StartCoroutine(ResponceCheckForTimeOutWWW(www, AdsManager.instance.C_AdsWWWInfo.fTimeOut));
			if (!www.isDone || www.error != null)
			{
				if(bDebugLog)
				{
					Debug.Log("Json Connect Failed");	
				}
	
				AdsManager.instance.AdAwake();
							
				yield break;
			}
			else
			{
				if(bDebugLog)
				{
					Debug.Log("Json Connect Success");	
				}
				// Overwrites any earlier cached copy with the raw downloaded bytes.
				File.WriteAllBytes(Application.temporaryCachePath + "/" + Path.GetFileName(www.url), www.bytes);
			
				strAdsParse = www.text;
				if(bDebugLog)
				{
					Debug.Log(strAdsParse);	
				}


				// The version is stored only after the file is written, so a failed download never
				// marks a stale cache as current. With no server version (its request failed) the
				// cached number is kept.
				if(AdsManager.instance.C_AdsWWWInfo.bModeDev)
				{
					PlayerPrefs.SetInt("AdsVer_AndroidDev", iServerVer);
				}
				else
				{
					PlayerPrefs.SetInt("AdsVer_AndroidPub", iServerVer);		
				}

				PlayerPrefs.Save();
			}
		}

		// strAdsParse holds either the cached text or the downloaded text, depending on which
		// branch filled it.
		WWWAdsData[] json_data = JsonMapper.ToObject<WWWAdsData[]>(strAdsParse);

		adsList.AddRange(json_data);

		int iNum = 0;
		for (int i = 0; i < adsList.Count; i++)
		{
			WWWAdsData C_adsData = adsList[i];

			switch(C_adsData.adType)
			{
			case "banner":
				iNum = C_adsData.number;
				// number is 1-based: 1 fills CArr_AdsBanner[0]. Numbers above iBannerNumInspector
				// are skipped.
				if(iNum <= AdsManager.instance.iBannerNumInspector)
				{
					AdsManager.instance.CArr_AdsBanner[iNum-1].gcAdsBanner.C_AdsDataBanner.fSwitchTime = (float)C_adsData.switchTime;
					AdsManager.instance.CArr_AdsBanner[iNum-1].gcAdsBanner.C_AdsDataBanner.iRateNend = C_adsData.rateNend;
					AdsManager.instance.CArr_AdsBanner[iNum-1].gcAdsBanner.C_AdsDataBanner.iRateZucks = C_adsData.rateZucks;
				}
				break;
			// All inters entries write to one object, so when several are present the last one
			// wins. Any other adType is ignored.
			case "inters":
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.iFrequency = C_adsData.frequency;
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.fInterval = (float)C_adsData.interval;
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.iRateNend = C_adsData.rateNend;
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.iRateZucks = C_adsData.rateZucks;
				AdsManager.instance.C_AdsInters.gcAdsInters.C_AdsDataInters.iRateIm = C_adsData.rateIm;
				break;
			}
		}
		AdsManager.instance.AdAwake();
	}
}
