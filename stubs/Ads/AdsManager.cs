// Stand-in for the ad SDK's AdsManager: keeps the settings AdsWWW writes and logs what it is asked to show; shows nothing.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
	public static AdsManager instance;

	[Serializable]
	public class AdsWWWInfo
	{
		public string URL = "";
		public string Ver = "version.txt";
		public string Setting = "ads.json";
		public bool bModeDev = false;
		public float fTimeOut = 10f;
	}

	[Serializable]
	public class AdsDataBanner
	{
		public float fSwitchTime = 60f;
		public int iRateNend = 100;
		public int iRateZucks = 0;
	}

	[Serializable]
	public class AdsBanner
	{
		public AdsDataBanner C_AdsDataBanner = new AdsDataBanner();
	}

	[Serializable]
	public class AdsBannerSlot
	{
		public AdsBanner gcAdsBanner = new AdsBanner();
	}

	[Serializable]
	public class AdsDataInters
	{
		public int iFrequency = 1;
		public float fInterval = 0f;
		public int iRateNend = 100;
		public int iRateZucks = 0;
		public int iRateIm = 0;
	}

	[Serializable]
	public class AdsInters
	{
		public AdsDataInters C_AdsDataInters = new AdsDataInters();
	}

	[Serializable]
	public class AdsIntersSlot
	{
		public AdsInters gcAdsInters = new AdsInters();
	}

	public AdsWWWInfo C_AdsWWWInfo = new AdsWWWInfo();
	public int iBannerNumInspector = 2;
	public AdsBannerSlot[] CArr_AdsBanner = { new AdsBannerSlot(), new AdsBannerSlot() };
	public AdsIntersSlot C_AdsInters = new AdsIntersSlot();

	void Awake()
	{
		instance = this;
		// One banner slot for each of iBannerNumInspector.
		if (CArr_AdsBanner.Length < iBannerNumInspector) Array.Resize(ref CArr_AdsBanner, iBannerNumInspector);
		for (int i = 0; i < CArr_AdsBanner.Length; i++)
			if (CArr_AdsBanner[i] == null) CArr_AdsBanner[i] = new AdsBannerSlot();
	}

	static string F(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }

	/// <summary>Called by AdsWWW once the settings are applied (or left at their defaults).</summary>
	public void AdAwake()
	{
		StringBuilder sb = new StringBuilder("[ads] AdAwake");
		for (int i = 0; i < iBannerNumInspector; i++)
		{
			AdsDataBanner b = CArr_AdsBanner[i].gcAdsBanner.C_AdsDataBanner;
			sb.Append(" banner").Append(i + 1).Append(" switch=").Append(F(b.fSwitchTime))
			  .Append(" nend=").Append(b.iRateNend).Append(" zucks=").Append(b.iRateZucks).Append(';');
		}
		AdsDataInters d = C_AdsInters.gcAdsInters.C_AdsDataInters;
		sb.Append(" inters freq=").Append(d.iFrequency).Append(" interval=").Append(F(d.fInterval))
		  .Append(" nend=").Append(d.iRateNend).Append(" zucks=").Append(d.iRateZucks).Append(" im=").Append(d.iRateIm);
		Debug.Log(sb.ToString());
	}

	public void ctrlShowBanner(int iNo, bool bShow) { Debug.Log("[ads] ctrlShowBanner " + iNo + " " + bShow); }

	public void ctrlShowIcon(int iNo, bool bShow) { Debug.Log("[ads] ctrlShowIcon " + iNo + " " + bShow); }

	public void ctrlShowInters(bool bShow, float fWait) { Debug.Log("[ads] ctrlShowInters " + bShow + " " + F(fWait)); }

	public void ctrlShowWall() { Debug.Log("[ads] ctrlShowWall"); }
}
