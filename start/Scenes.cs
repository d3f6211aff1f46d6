// The start: builds each scene's objects as the engine's scene files would hold them, adding the
// game's real components in order and setting their inspector values.
using System;
using System.IO;
using UnityEngine;

public static class Scenes
{
	/// <summary>The ads settings server's URL (setting ADS_URL); by default the replacement folder beside the program.</summary>
	public static string AdsUrl = Environment.GetEnvironmentVariable("ADS_URL")
		?? new Uri(Path.Combine(AppContext.BaseDirectory, "AdsServer") + "/").AbsoluteUri;

	/// <summary>GameManager.bDebugFlg (setting GAME_DEBUG=1): shows the debug reset button.</summary>
	public static bool DebugFlg = Environment.GetEnvironmentVariable("GAME_DEBUG") == "1";

	public static void Register()
	{
		Engine.RegisterScene("Load", Load);
		Engine.RegisterScene("Title", Title);
		Engine.RegisterScene("OpenningScene", Openning);
		Engine.RegisterScene("MainScene", () => MainScene());
		Engine.RegisterScene("GalleryScene", Gallery);
	}

	static GameObject Obj(string name, GameObject parent = null, string tag = null)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		if (tag != null) go.tag = tag;
		return go;
	}

	static void Load()
	{
		Obj("Load").AddComponent<Load>();

		GameObject ads = Obj("Ads");
		AdsManager manager = ads.AddComponent<AdsManager>();
		AdsWWW adsWWW = ads.AddComponent<AdsWWW>();
		manager.C_AdsWWWInfo.URL = AdsUrl;
		manager.C_AdsWWWInfo.Ver = "version.txt";
		manager.C_AdsWWWInfo.Setting = "ads.json";
		manager.C_AdsWWWInfo.bModeDev = false;
		manager.C_AdsWWWInfo.fTimeOut = 5f;
		manager.iBannerNumInspector = 2;
		UnityEngine.Object.DontDestroyOnLoad(ads);
		// The ad manager that would start the settings fetch is a stand-in, so the start does.
		Engine.AfterFrame(adsWWW.WWWConnectStart);

		Obj("GyroManager").AddComponent<GyroManager>();
		Obj("ZucksInterstitial").AddComponent<ZucksAdStartShowInterstitial>();
		Obj("ZucksRelativeBanner").AddComponent<ZucksAdStartShowRelativeBanner>();
	}

	/// <summary>A UI root with its camera and the panel tagged MainPanel.</summary>
	static GameObject UIRoot(out GameObject panel)
	{
		GameObject root = Obj("UIRoot");
		UIRoot uiRoot = root.AddComponent<UIRoot>();
		uiRoot.maximumHeight = 1136;
		uiRoot.minimumHeight = 960;
		GameObject cam = Obj("Camera", root, "MainCamera");
		cam.AddComponent<MainCameraScalable>().camera = cam.AddComponent<Camera>();
		panel = Obj("Panel", root, "MainPanel");
		return root;
	}

	/// <summary>The object tagged GameManager that the scripts of every scene read settings and sound from.</summary>
	static GameObject DataObject()
	{
		GameObject data = Obj("GameManager", null, "GameManager");
		data.AddComponent<GameStatusMng>();
		data.AddComponent<GameSettingMng>();
		data.AddComponent<GameDataMng>();
		return data;
	}

	static GameObject Button(string name, GameObject parent, string function, bool active = true)
	{
		GameObject b = Obj(name, parent);
		b.AddComponent<BoxCollider>();
		b.AddComponent<UISprite>().spriteName = name;
		GameButtonManager gbm = b.AddComponent<GameButtonManager>();
		gbm.functionName = function;
		gbm.selfFlg = false;
		b.SetActive(active);
		return b;
	}

	static void Title()
	{
		DataObject();
		GameObject panel;
		GameObject root = UIRoot(out panel);
		root.AddComponent<BtnActController>();
		Button("BtnStart", panel, "mainSceneMove");
		GameObject gallery = Button("BtnGallery", panel, "gallerySceneMove", false);
		Button("BtnHelp", panel, "showHelp");
		Button("BtnMoreApp", panel, "moreAppMove");
		Button("BtnPromotion", panel, "callAppliPromotion");
		Obj("Title").AddComponent<Title>().goGalleryButton = gallery;
		Obj("ZucksBanner").AddComponent<ZucksAdStartShowBanner>();
		Obj("AudioManager").AddComponent<AudioManager>();
	}

	static void Openning()
	{
		DataObject();
		GameObject panel;
		GameObject root = UIRoot(out panel);
		GameObject fade = Obj("SceneFadeOut", panel);
		fade.AddComponent<UISprite>().alpha = 0f;
		Opening opening = root.AddComponent<Opening>();
		typeof(Opening).GetField("goSceneFadeOut", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(opening, fade);
		Button("BtnSkip", panel, "goTitle");
		Obj("AudioManager").AddComponent<AudioManager>();
	}

	static GameManager MainScene()
	{
		GameObject gmObj = Obj("GameManager", null, "GameManager");
		GameManager gm = gmObj.AddComponent<GameManager>();
		gmObj.AddComponent<GameStatusMng>();
		// GameSettingMng's Awake fills the accessory pool before GameDataMng's can start a pending reset that refills it.
		GameSettingMng gs = gmObj.AddComponent<GameSettingMng>();
		gmObj.AddComponent<GameDataMng>();
		gmObj.AddComponent<FeverTimeManager>();
		gmObj.AddComponent<TalkingFrameManager>();

		// Index i is item i's endurance and section i's total: section 0 outlasts the 40 taps of the tutorial.
		gs.iItemEnduranceValue = new[] { 45, 8, 8, 8, 8, 8, 8 };
		gs.iItemEnduranceValueSecond = new[] { 12, 8, 8, 8, 8, 8, 8 };
		gs.iItemEnduranceValueTest = new[] { 45, 3, 3, 3, 3, 3, 3 };
		gs.fSuperFeverTime = 10f;
		gs.fFeverTime = 10f;
		gs.iSuperFeverTimeKeisu = 5;
		gs.iFeverTimeKeisu = 2;
		gs.fFairyTime = 20f;
		gs.fFairyApperTime = 10f;
		gs.AndroidLineUrl = "https://line.example.com/share";
		gs.AndroidTwitterUrl = "https://twitter.example.com/share";
		gs.AndroidReviewUrl = "https://store.example.com/review";
		gs.iOSLineUrl = "https://line.example.com/ios/share";
		gs.iOSTwitterUrl = "https://twitter.example.com/ios/share";
		gs.iOSReviewUrl = "https://store.example.com/ios/review";

		Obj("AudioManager").AddComponent<AudioManager>();
		Obj("VideoReward").AddComponent<VideoReward>();

		GameObject panel;
		GameObject root = UIRoot(out panel);
		NGUI_PanelScalable scalable = root.AddComponent<NGUI_PanelScalable>();
		scalable.C_UIRoot = root.GetComponent<UIRoot>();
		scalable.tfMainPanel = panel.transform;
		scalable.tfHeaderBar = Obj("HeaderBar", root).transform;
		scalable.tfFooterBar = Obj("FooterBar", root).transform;
		GameObject reward = Obj("AdfurikunMovieRewardUtility", panel);
		reward.AddComponent<AdfurikunMovieRewardUtility>();
		reward.SetActive(false);

		gm.goUIPanel = panel;
		gm.goTapEffect = Resources.Load("Prefabs/GameSecne/TapEffect") as GameObject;
		gm.goAddMobNo = Resources.Load("Prefabs/GameSecne/AddMobNo") as GameObject;
		gm.webViewURL = "https://www.example.com/";
		gm.bDebugFlg = DebugFlg;
		// GameDataMng.goResetBtn (inspector): the reset flag's button, tapped to changeResetFlg; a debug tool.
		GameObject resetFlgBtn = Button("BtnResetFlg", panel, "changeResetFlg", DebugFlg);
		resetFlgBtn.GetComponent<GameButtonManager>().selfFlg = true;
		resetFlgBtn.GetComponent<UISprite>().spriteName = "Button_Plus";
		gmObj.GetComponent<GameDataMng>().goResetBtn = resetFlgBtn;
		return gm;
	}

	static void Gallery()
	{
		GameManager gm = MainScene();
		// The scene opens with the gallery up, as the settings' gallery button opens it: after callSetting.
		Engine.AfterFrame(() =>
		{
			if (Engine.LevelPending) return;
			gm.SendMessage("callSetting");
			gm.SendMessage("callGallery");
		});
	}
}
