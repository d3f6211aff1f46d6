// Audio pools, save-data reads, tilt, screen fit, ads settings, Zucks ads, faces, animation helpers,
// the status and data API and the debug reset, played through the scenes the start builds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SystemTests
{
	static int mark;
	static void Mark() { mark = Engine.LogLines.Count; }
	static string Since() { return string.Join("\n", Engine.LogLines.Skip(mark)); }

	/// <summary>MainScene for a returning player (opening seen, tutorial done); `before` sets more prefs.</summary>
	static Play ToMain(Action before = null)
	{
		var p = new Play();
		PlayerPrefs.SetInt("iOPShowFlg", 1);
		PlayerPrefs.SetInt("iTutorialEndFlg", 1);
		if (before != null) before();
		p.Run("wait 1", "tap BtnStart", "wait 6");	// past the title splash
		Assert.Equal("MainScene", Engine.SceneName);
		return p;
	}

	/// <summary>The sprites shown frame by frame for a while, repeats dropped.</summary>
	static List<string> Watch(Play p, UISprite s, float seconds)
	{
		var seen = new List<string> { s.spriteName };
		for (float t = 0; t < seconds; t += Engine.FrameTime)
		{
			p.Run("wait 0.05");
			if (seen.Last() != s.spriteName) seen.Add(s.spriteName);
		}
		return seen;
	}

	static AudioSource Source(GameObject go, string clip)
	{
		return go.GetComponents<AudioSource>().Single(s => s.clip != null && s.clip.name == clip);
	}

	[Fact]
	public void AudioManager_PoolsLoadOnceRestartKeepFlagsFreeSlotsAndStaySilentWithSoundOff()
	{
		var p = new Play();
		p.Run("wait 1");
		Assert.Equal("Title", Engine.SceneName);
		GameObject go = Play.Find("AudioManager");
		AudioManager am = AudioManager.instance;
		Assert.Same(go.GetComponent<AudioManager>(), am);
		int sources = go.GetComponents<AudioSource>().Length;

		// A name loads once; playing it again restarts it, at the volume that call asks for.
		Mark();
		am._SE_Play("tap");
		am._SE_PlayVolume("tap", 0.2f);
		Assert.Equal(sources + 1, go.GetComponents<AudioSource>().Length);
		AudioSource tap = Source(go, "tap");
		Assert.Equal(0.2f, tap.volume);
		Assert.Equal("[audio] play tap\n[audio] stop tap\n[audio] play tap", Since());

		// Stopping all keeps a slot loaded with the keep flag, unless forced.
		am._SE_SetData("ok", true);
		am._SE_Play("ok");
		am._SE_StopALL();
		AudioSource ok = Source(go, "ok");
		Assert.False(tap.isPlaying);
		Assert.True(ok.isPlaying);
		am._SE_StopALL(true);
		Assert.False(ok.isPlaying);

		// Title's bgm01 and four more fill the five BGM slots: a sixth is dropped until one is destroyed.
		foreach (string n in new[] { "BGM1", "BGM2", "BGM3", "BGM4", "BGMtitle" }) am._BGM_SetData(n, false, 1f, true);
		Mark();
		am._BGM_Play("BGMtitle");
		Assert.Equal("", Since());
		Assert.Equal(0f, am._BGM_ReturnAudioLength("BGMtitle"));
		am._BGM_Destroy("BGM1");
		am._BGM_SetData("BGMtitle", false, 1f, true);
		am._BGM_Play("BGMtitle");
		Assert.Equal("[audio] play BGMtitle (loop)", Since());
		Assert.Equal(0f, am._BGM_ReturnAudioLength("BGM1"));

		// A fade-out ends stopped at the volume it began with, so the name plays aloud again; destroying
		// all stops a running fade, which then leaves alone the sound that takes its slot.
		am._Audio_DestroyALL();
		am._BGM_SetData("BGM2", false, 0.8f, true);
		am._BGM_Play("BGM2");
		am._BGM_EffectStop("BGM2", 0.5f);
		p.Run("wait 1");
		AudioSource bgm2 = Source(go, "BGM2");
		Assert.False(bgm2.isPlaying);
		Assert.Equal(0.8f, bgm2.volume);
		am._BGM_Play("BGM2");
		am._BGM_EffectStop("BGM2", 1f);
		p.Run("wait 0.1");
		am._Audio_DestroyALL();
		am._BGM_SetData("BGM4", false, 1f, true);
		am._BGM_Play("BGM4");
		p.Run("wait 1.5");
		AudioSource bgm4 = Source(go, "BGM4");
		Assert.True(bgm4.isPlaying);
		Assert.Equal(1f, bgm4.volume);

		// With sound off nothing loads or plays (the length of a name not loaded is 0).
		GameDataMng data = Play.Get<GameDataMng>("GameManager");
		data.bSoundFlg = false;
		Mark();
		am._VOICE_Play("System/Title");
		am._SE_Play("kati");
		Assert.Equal("", Since());
		Assert.Equal(0f, am._VOICE_ReturnAudioLength("System/Title"));
		data.bSoundFlg = true;
		am._VOICE_Play("System/Title");
		Assert.Equal("[audio] play Title", Since());
		Assert.Equal(((AudioClip)Resources.Load("Voice/System/Title")).length, am._VOICE_ReturnAudioLength("System/Title"));
	}

	[Fact]
	public void GameDataMng_KeepsDefaultsForAbsentKeysAndReadsPresentOnes()
	{
		var p = new Play();
		PlayerPrefs.SetInt("iFeverNum", 3);
		PlayerPrefs.SetString("sLineTime", "2024101");
		PlayerPrefs.SetInt("iItem2_3TapValue", 4);
		PlayerPrefs.SetInt("iPartsNo5", 7);
		PlayerPrefs.SetInt("iPartsNo6", 9);
		PlayerPrefs.SetInt("iNowSection", 2);
		p.Run("wait 1");
		GameDataMng d = Play.Get<GameDataMng>("GameManager");
		Assert.Equal(3, d.iFeverNum);
		Assert.Equal("2024101", d.sLineTime);
		Assert.Equal(4, d.iItemTapValue[2, 3]);
		Assert.Equal(7, d.iPartsNo[5]);
		Assert.Equal(2, d.iNowSection);
		// Absent keys leave the defaults; only parts 0-5 are read.
		Assert.Equal(0, d.iSuperFeverNum);
		Assert.Null(d.sTweetTime);
		Assert.Equal("", d.sBgName);
		Assert.Equal(0, d.iPartsNo[6]);
		Assert.True(d.bSoundFlg);
	}

	[Fact]
	public void AudioManagerBkPlaysMusicFromBgmAndEffectsFromSe()
	{
		var p = new Play();
		p.Run("wait 1", "spawn Prefabs/Designer/AudioManagerBk");
		Mark();
		p.Run("send AudioManagerBk playBGM bgm02", "send AudioManagerBk playSE ok");
		Assert.Contains("[audio] play bgm02 (loop)\n[audio] play ok", Since());
		Assert.Contains("playing bgm02 playing ok", p.Run("show AudioManagerBk"));
		p.Run("send AudioManagerBk playSE tap");
		Assert.Contains("playing bgm02 playing tap", p.Run("show AudioManagerBk"));
		// A looping effect, then a one-shot one: the second plays once.
		Mark();
		AudioManagerBk.instance.playSE("ok", true);
		AudioManagerBk.instance.playSE("tap");
		Assert.EndsWith("[audio] play ok (loop)\n[audio] stop ok\n[audio] play tap", Since());
	}

	[Fact]
	public void TiltMovesTheBackgroundShowsTheValuesAndTheSettingTurnsItOff()
	{
		var p = ToMain();
		var gc = (GyroControl)UnityEngine.Object.FindObjectOfType(typeof(GyroControl));
		Transform bg = gc.transform;
		Vector3 rest = bg.localPosition;
		p.Run("spawn Prefabs/Designer/Debug_GyroManager", "tilt 0.1 -0.8 0", "wait 0.2");
		// Centred at rest (y -0.7): (-0.1, 0.1); full tilt (0.3, 0.5) moves 30.
		Assert.Equal(rest.x - 10f, bg.localPosition.x, 3);
		Assert.Equal(rest.y + 6f, bg.localPosition.y, 3);
		Assert.Equal(1f, bg.localRotation.eulerAngles.x, 2);
		Assert.Contains("vec3_Gyro:( X:-0.10 Y: 0.10 Z: 0.00 )", p.Run("show Debug_GyroManager"));
		Assert.DoesNotContain("[exception]", p.Log);	// its label is drawn in OnGUI alone

		p.Run("tap BtnSettingWigdet", "wait 1", "tap Gyro", "wait 0.5");
		Assert.Equal("button_off", Play.Get<UISprite>("Gyro").spriteName);
		Assert.False(gc.enabled);
		p.Run("tilt -0.1 -0.6 0", "wait 0.5");
		Assert.Equal(rest.x - 10f, bg.localPosition.x, 3);
		p.Run("tap Gyro", "wait 0.5");
		Assert.True(gc.enabled);
		Assert.Equal(rest.x + 10f, bg.localPosition.x, 3);
	}

	[Fact]
	public void Gyro_ClampsAtBothLimitsAndRestoresThePoseOnceWhenUpdatesStop()
	{
		var p = ToMain();
		p.Run("tilt 2 -3 0");
		Assert.Equal(new Vector3(-0.3f, 0.5f, 0f), GyroManager.Instance.vec3_Gyro);
		p.Run("tilt -2 3 0");
		Assert.Equal(new Vector3(0.3f, -0.5f, 0f), GyroManager.Instance.vec3_Gyro);

		var gc = (GyroControl)UnityEngine.Object.FindObjectOfType(typeof(GyroControl));
		Transform bg = gc.transform;
		Vector3 tilted = bg.localPosition;
		GyroManager.Instance.GyroUpdateFlg = false;
		p.Run("wait 0.1");
		Assert.Equal(tilted.x - 30f, bg.localPosition.x, 3);
		Assert.Equal(tilted.y + 30f, bg.localPosition.y, 3);
		Assert.Equal(Quaternion.identity.eulerAngles, bg.localRotation.eulerAngles);
		bg.localPosition = tilted;
		p.Run("wait 0.1");
		Assert.Equal(tilted, bg.localPosition);
	}

	static Camera Cam() { return ((MainCameraScalable)UnityEngine.Object.FindObjectOfType(typeof(MainCameraScalable))).camera; }

	[Fact]
	public void CameraLetterboxesAndPillarboxesTo9By16AndThePanelsShift()
	{
		var p = new Play(null, "1080x2340");
		PlayerPrefs.SetInt("iOPShowFlg", 1);
		p.Run("wait 1");
		Rect r = Cam().rect;
		Assert.Equal(0f, r.x);
		Assert.Equal(0.0897f, r.y, 3);
		Assert.Equal(1f, r.width);
		Assert.Equal(0.8205f, r.height, 3);

		// 3:4, and UIRoot's maximum height 1136 is 112 above the screen's.
		p = new Play(null, "768x1024");
		PlayerPrefs.SetInt("iOPShowFlg", 1);
		p.Run("wait 1", "tap BtnStart", "wait 1");
		Assert.Equal("MainScene", Engine.SceneName);
		r = Cam().rect;
		Assert.Equal(0.125f, r.x, 3);
		Assert.Equal(0f, r.y);
		Assert.Equal(0.75f, r.width, 3);
		Assert.Equal(1f, r.height);
		var ps = (NGUI_PanelScalable)UnityEngine.Object.FindObjectOfType(typeof(NGUI_PanelScalable));
		Assert.Equal(56f, ps.tfMainPanel.localPosition.y, 3);
		Assert.Equal(-112f, ps.tfHeaderBar.localPosition.y, 3);
		Assert.Equal(-13f, ps.tfFooterBar.localPosition.y, 3);
	}

	static string Server(string dir, int version, int switchTime)
	{
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "version.txt"), version.ToString());
		File.WriteAllText(Path.Combine(dir, "ads.json"), "[{\"adType\":\"banner\",\"number\":1,\"switchTime\":" + switchTime
			+ ",\"rateNend\":1,\"rateZucks\":2},{\"adType\":\"banner\",\"number\":3,\"switchTime\":9.0,\"rateNend\":9,\"rateZucks\":9},"
			+ "{\"adType\":\"inters\",\"frequency\":4,\"interval\":5.0,\"rateNend\":6,\"rateZucks\":7,\"rateIm\":8}]");
		return new Uri(dir + "/").AbsoluteUri;
	}

	/// <summary>A start whose ads object has the given URL and time-out (the settings); returns AdAwake's line.</summary>
	static string AdsStart(string data, string url, float timeOut = 5f)
	{
		var p = new Play(data);
		AdsManager.instance.C_AdsWWWInfo.URL = url;
		AdsManager.instance.C_AdsWWWInfo.fTimeOut = timeOut;
		p.Run("wait " + (2 * timeOut + 1));
		Assert.DoesNotContain("[exception]", p.Log);
		return Engine.LogLines.Single(l => l.StartsWith("[ads] AdAwake"));
	}

	[Fact]
	public void AdsSettingsFromServerOrCacheByVersionAndAdAwakeOnEveryPath()
	{
		string root = Path.Combine(Path.GetTempPath(), "ads-test-" + Guid.NewGuid().ToString("N"));
		string data = Path.Combine(root, "data"), srv = Path.Combine(root, "srv"), cache = Path.Combine(data, "cache", "ads.json");
		const string defaults = "banner1 switch=60 nend=100 zucks=0;";
		const string got = "banner1 switch=11 nend=1 zucks=2; banner2 switch=60 nend=100 zucks=0; inters freq=4 interval=5 nend=6 zucks=7 im=8";

		// No server, no cached version: the defaults.
		Assert.Contains(defaults, AdsStart(data, new Uri(Path.Combine(root, "none") + "/").AbsoluteUri));
		// Newer on the server: downloaded, cached, version saved (banner 3, past the two, skipped).
		string url = Server(srv, 1, 11);
		Assert.EndsWith(got, AdsStart(data, url));
		Assert.True(File.Exists(cache));
		Assert.Equal(1, PlayerPrefs.GetInt("AdsVer_AndroidPub"));
		// Same version: the cache is read, not the server's changed copy; likewise with the server gone.
		Server(srv, 1, 22);
		Assert.EndsWith(got, AdsStart(data, url));
		Assert.EndsWith(got, AdsStart(data, new Uri(Path.Combine(root, "none") + "/").AbsoluteUri));
		// Cache unreadable: downloaded again.
		File.Delete(cache);
		Assert.Contains("banner1 switch=22 ", AdsStart(data, url));
		Assert.True(File.Exists(cache));
		// Newer again: downloaded, version 2 saved.
		Server(srv, 2, 33);
		Assert.Contains("banner1 switch=33 ", AdsStart(data, url));
		Assert.Equal(2, PlayerPrefs.GetInt("AdsVer_AndroidPub"));
		// Download failing: AdAwake with the defaults, the version left as it was.
		Server(srv, 3, 44);
		File.Delete(Path.Combine(srv, "ads.json"));
		Assert.Contains(defaults, AdsStart(data, url));
		Assert.Equal(2, PlayerPrefs.GetInt("AdsVer_AndroidPub"));
		// Version request failing, cache gone: the server's settings, the cached version kept.
		Server(srv, 3, 55);
		File.Delete(Path.Combine(srv, "version.txt"));
		File.Delete(cache);
		Assert.Contains("banner1 switch=55 ", AdsStart(data, url));
		Assert.Equal(2, PlayerPrefs.GetInt("AdsVer_AndroidPub"));

		// A server slower than the time-out is a failed request: for the version (nothing cached), then
		// for the settings after a newer version.
		string fresh = Path.Combine(root, "fresh");
		using (var slow = new SlowServer("version.txt"))
			Assert.Contains(defaults, AdsStart(fresh, slow.Url, 2));
		using (var slow = new SlowServer("ads.json"))
			Assert.Contains(defaults, AdsStart(fresh, slow.Url, 2));
		Assert.Equal(0, PlayerPrefs.GetInt("AdsVer_AndroidPub"));
	}

	/// <summary>An HTTP server on this machine that answers version 9 and never answers the one file named.</summary>
	sealed class SlowServer : IDisposable
	{
		readonly System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		readonly List<System.Net.Sockets.TcpClient> held = new List<System.Net.Sockets.TcpClient>();
		public readonly string Url;

		public SlowServer(string never)
		{
			listener.Start();
			Url = "http://" + listener.LocalEndpoint + "/";
			System.Threading.Tasks.Task.Run(async () =>
			{
				while (true)
				{
					var client = await listener.AcceptTcpClientAsync();
					lock (held) held.Add(client);
					var stream = client.GetStream();
					var reader = new StreamReader(stream);
					string request = await reader.ReadLineAsync() ?? "";
					while (!string.IsNullOrEmpty(await reader.ReadLineAsync())) { }	// the headers
					if (request.Contains(never)) continue;
					await stream.WriteAsync(System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 1\r\nConnection: close\r\n\r\n9"));
					client.Close();
				}
			});
		}

		public void Dispose()
		{
			listener.Stop();
			lock (held) foreach (var c in held) c.Close();
		}
	}

	[Fact]
	public void ZucksBannerShowsOnTitleAndHidesOnLeavingWhileInterstitialAndRelativeBannerStay()
	{
		var p = new Play();
		PlayerPrefs.SetInt("iOPShowFlg", 1);
		p.Run("wait 1");
		Assert.Contains("[ads] Zucks banner Show", p.Log);
		Assert.Contains("[ads] Zucks interstitial polled", p.Log);
		Mark();
		p.Run("tap BtnStart", "wait 1");
		Assert.Equal("MainScene", Engine.SceneName);
		Assert.Contains("[ads] Zucks banner Hide", Since());
		Assert.DoesNotContain("interstitial Hide", Since());
		Assert.NotNull(Play.Get<ZucksAdStartShowRelativeBanner>("ZucksRelativeBanner"));
		Assert.NotNull(Play.Get<ZucksAdStartShowInterstitial>("ZucksInterstitial"));
		// The app's end destroys them: they hide their ads.
		Mark();
		p.Run("quit");
		Assert.Contains("[ads] Zucks interstitial Hide", Since());
		Assert.Contains("[ads] Zucks banner Hide", Since());	// the relative banner
	}

	[Fact]
	public void FacesSwitchAndBlinkFallBackToFaceZeroAndASingleFrameFaceStays()
	{
		var p = new Play();
		UnityEngine.Random.InitState(3);
		p.Run("wait 1", "spawn Prefabs/Designer/CharaFaceChange");
		UISprite face = Play.Get<UISprite>("CharaFaceChange");
		p.Run("send CharaFaceChange SwitchFace Ft_03");
		Assert.Equal(new[] { "cface_3_0", "cface_3_1", "cface_3_0", "cface_3_1", "cface_3_0" }, Watch(p, face, 1.5f));
		p.Run("send CharaFaceChange SwitchFace Ft_02");
		Assert.Equal(new[] { "cface_2_0" }, Watch(p, face, 5f));
		p.Run("send CharaFaceChange SwitchFace Nothing");
		Assert.Equal(new[] { "cface_1_0", "cface_1_1", "cface_1_2", "cface_1_0", "cface_1_1", "cface_1_2", "cface_1_0" }, Watch(p, face, 1.5f));

		// CharaFaceChange_2 cross-fades a single-frame face in on its back sprite.
		p.Run("spawn Prefabs/Designer/CharaFaceChange_2", "send CharaFaceChange_2 SwitchFace Ft_02", "wait 0.2");
		UISprite back = Play.Get<UISprite>("CharaFaceChange_2/Back");
		Assert.Equal("cface_2_0", back.spriteName);
		Assert.InRange(back.alpha, 0.1f, 0.9f);
		p.Run("wait 0.5");
		Assert.Equal(1f, back.alpha);
		Assert.Equal("cface_1_0", Play.Get<UISprite>("CharaFaceChange_2/Front").spriteName);
		// A blinking face after it: the back sprite no longer covers the front one.
		p.Run("send CharaFaceChange_2 SwitchFace Ft_03");
		Assert.False(back.enabled);
		Assert.Equal("cface_3_0", Play.Get<UISprite>("CharaFaceChange_2/Front").spriteName);
	}

	[Fact]
	public void AnimationHelpersPlayAfterTheDelayPauseAndEndAtTheWrap()
	{
		var p = new Play();
		p.Run("wait 1", "spawn Prefabs/Designer/AnimationManager", "spawn Prefabs/Designer/Mabuta", "tap AnimationManager", "wait 0.5");
		Animation anim = Play.Get<Animation>("AnimationManager");
		Assert.False(anim.isPlaying);
		p.Run("wait 0.6");
		Assert.Contains("[anim] AnimationManager(Clone) play Idle", p.Log);
		p.Run("send AnimationManager StopAnimation");
		Assert.False(anim.isPlaying);
		Assert.Contains("[anim] Mabuta(Clone) play MabutaAnimation", p.Log);
		p.Run("send Mabuta StopAnimation");
		Assert.False(Play.Get<Animation>("Mabuta").isPlaying);

		p.Run("spawn Prefabs/Designer/NGUISpriteAnimation", "wait 0.5");
		UISprite s = Play.Get<UISprite>("NGUISpriteAnimation");
		Assert.Equal("anim_1", s.spriteName);
		p.Run("send NGUISpriteAnimation _AnimationStart", "wait 0.25", "send NGUISpriteAnimation _AnimationPause");
		string paused = s.spriteName;
		Assert.NotEqual("anim_1", paused);
		Assert.Equal(new[] { paused }, Watch(p, s, 1f));
		// A soft end lets the pass run on to the wrap and stops on the first frame.
		p.Run("send NGUISpriteAnimation _AnimationStart", "send NGUISpriteAnimation _AnimationEnd");
		Assert.Equal(new[] { "anim_1", "anim_2", "anim_3", "anim_4", "anim_1" }, Watch(p, s, 2f));
		// Started with another prefix, it plays that prefix's sprites.
		p.Run("send NGUISpriteAnimation _AnimationStart cface_1_", "send NGUISpriteAnimation _AnimationEnd");
		Assert.Equal(new[] { "cface_1_0", "cface_1_1", "cface_1_2", "cface_1_0" }, Watch(p, s, 2f));
	}

	[Fact]
	public void StatusDataAndSettingCallsKeepWhatTheyAreTold()
	{
		var p = ToMain();
		GameObject go = Play.Find("GameManager");
		GameStatusMng st = go.GetComponent<GameStatusMng>();
		GameDataMng d = go.GetComponent<GameDataMng>();
		GameSettingMng gs = go.GetComponent<GameSettingMng>();

		// Tutorial progress: 1-8 only; play is paused until 8.
		Assert.True(st.GSMNGPause());
		st.setPPTutorial(7);
		st.setPPTutorial(9);
		st.setPPTutorial(0);
		Assert.Equal(7, st.getPPTutorial());
		Assert.True(st.GSMNGPause());
		st.setPPTutorial(8);
		Assert.False(st.GSMNGPause());
		Assert.False(st.getFirstEnemy());
		st.setFirstEnemy();
		Assert.True(st.getFirstEnemy());
		st.changeEffectFlg(true);
		st.newItemFlgOn();
		Assert.True(GameStatusMng.bEffectNowFlg && GameStatusMng.bNewItemFlg);

		int super = d.iSuperFeverNum;
		d.calucSuperFeverNum(2);
		d.calucFeverNum(-1);
		d.setReviewFlg();
		d.setTweetTime();
		d.setLineTime();
		// The first start's date is written once.
		PlayerPrefs.DeleteKey("gameStart");
		gs.gameStartDate();
		Assert.Equal(Play.Today, PlayerPrefs.GetString("gameStart"));
		PlayerPrefs.SetString("gameStart", "20200101");
		gs.gameStartDate();
		Assert.Equal("20200101", PlayerPrefs.GetString("gameStart"));

		// The reset flag's button: GameDataMng.goResetBtn, an inspector value, set here as the scene would.
		GameObject btn = new GameObject("BtnResetFlg");
		btn.transform.parent = GameObject.FindWithTag("MainPanel").transform;
		btn.AddComponent<BoxCollider>();
		btn.AddComponent<UISprite>().spriteName = "Button_Plus";
		btn.AddComponent<GameButtonManager>().functionName = "changeResetFlg";
		d.goResetBtn = btn;
		p.Run("tap BtnResetFlg");
		Assert.Equal("Button_ZoomCancel", btn.GetComponent<UISprite>().spriteName);
		p.Run("tap BtnResetFlg");
		Assert.Equal("Button_Plus", btn.GetComponent<UISprite>().spriteName);

		// What they saved is there at the next start.
		p = p.Restart();
		Assert.Equal(8, PlayerPrefs.GetInt("Tutorial"));
		Assert.Equal(super + 2, PlayerPrefs.GetInt("iSuperFeverNum"));
		Assert.Equal(-1, PlayerPrefs.GetInt("iFeverNum"));
		Assert.Equal(1, PlayerPrefs.GetInt("iReviewFlg"));
		Assert.Equal(Play.Today, PlayerPrefs.GetString("sTweetTime"));
		Assert.Equal(Play.Today, PlayerPrefs.GetString("sLineTime"));
	}

	[Fact]
	public void DebugResetClearsTheSavedGameAndReloadsMainScene()
	{
		var p = ToMain(() =>
		{
			Scenes.DebugFlg = true;
			PlayerPrefs.SetInt("iNowSection", 3);
			PlayerPrefs.SetInt("iItem3_2TapValue", 5);
		});
		Mark();
		p.Run("tap BtnResetWigdet", "wait 1");
		Assert.Equal("[scene] MainScene\n[scene] OpenningScene", string.Join("\n", Engine.LogLines.Skip(mark).Where(l => l.StartsWith("[scene]"))));
		p = p.Restart();
		Assert.Equal(0, PlayerPrefs.GetInt("iNowSection"));
		Assert.Equal(0, PlayerPrefs.GetInt("iItem3_2TapValue"));
		Assert.Equal(0, PlayerPrefs.GetInt("iTutorialEndFlg"));
		Assert.Equal(0, PlayerPrefs.GetInt("iOPShowFlg"));
	}
}
