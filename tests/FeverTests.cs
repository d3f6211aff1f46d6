/*
 * Tests for the settings panel, sharing and review rewards, the fairy and its video reward, and
 * the two fever buttons, each played after the tutorial. Each test saves prefs through InGame,
 * which enters MainScene, then sends tap, wait and send commands through Play.Run. Results are
 * read from the game's data, shown objects, labels, prefs and the log since a mark. Once-a-day
 * rewards compare the saved eight-digit date with Play.Today.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>Settings, fairy and video reward, fever, sharing; played from the player after the tutorial.</summary>
public class FeverTests
{
	/// <summary>Starts MainScene past the title splash with the opening and tutorial done, plus the given ints/strings saved.</summary>
	static Play InGame(string prefs = "") { return Game("iTutorialEndFlg=1 " + prefs); }

	[Fact]
	public void SettingsOpenCloseSoundTiltAndWebView()
	{
		var p = InGame();
		int mark = Engine.LogLines.Count;
		// The first two openings of the panel log no interstitial call. The third one does.
		p.Run("tap BtnSettingWigdet", "wait 1");
		Assert.True(Shown("SettingPanel") && Shown("ReadOverlay"));
		Assert.False(Shown("Items") || Shown("BtnSettingWigdet") || Shown("Panel/Camera"));
		p.Run("tap SettingPanel/BtnClose", "wait 1", "tap BtnSettingWigdet", "wait 1", "tap SettingPanel/BtnClose", "wait 1");
		Assert.DoesNotContain("ctrlShowInters", Since(mark));
		p.Run("tap BtnSettingWigdet", "wait 1");
		Assert.Contains("[ads] ctrlShowInters True", Since(mark));

		mark = Engine.LogLines.Count;
		// The sound button toggles the flag and stops or plays the hour's music, named from the
		// background: Bg2 gives BGM2.
		p.Run("tap Btn/Sound");
		Assert.False(Data.bSoundFlg);
		Assert.Contains("[audio] stop " + Bgm, Since(mark));
		p.Run("tap Btn/Sound");
		Assert.True(Data.bSoundFlg);
		Assert.Contains("[audio] play " + Bgm, Since(mark));

		// The tilt switch enables and disables GyroControl on the hour's background object.
		GyroControl gyro = Play.Get<GyroControl>(Bg);
		p.Run("tap Btn/Gyro");
		Assert.False(gyro.enabled);
		Assert.Equal("button_off", Play.Get<UISprite>("Btn/Gyro").spriteName);
		p.Run("tap Btn/Gyro");
		Assert.True(gyro.enabled);

		p.Run("tap BtnWebView", "wait 1");
		Assert.Contains("[webview] show https://www.example.com/", p.Log);
		Assert.False(Shown("SettingPanel"));
		p.Run("tap WebViewClose", "wait 1");
		Assert.Contains("[webview] hide", p.Log);
		Assert.True(Shown("Items") && Shown("BtnSettingWigdet") && !Shown("ReadOverlay"));

		// A pause (the app going to the background) closes the web view too.
		p.Run("tap BtnSettingWigdet", "wait 1", "tap BtnWebView", "wait 1");
		mark = Engine.LogLines.Count;
		// The send command calls OnApplicationPause(true) on GameManager, as a move to the
		// background would.
		p.Run("send GameManager OnApplicationPause true", "wait 1");
		Assert.Contains("[webview] hide", Since(mark));
		Assert.True(Shown("Items") && !Shown("WebViewClose") && !Shown("ReadOverlay"));
	}

	[Fact]
	public void TwitterAndLineGrantAFeverOnceADay()
	{
		// Twitter is stamped today, so it gives nothing. The Line stamp differs from Today, so
		// Line still grants its fever.
		var p = InGame("sTweetTime=" + Today + " sLineTime=200011");
		p.Run("tap BtnSettingWigdet", "wait 1");
		Assert.Equal(0.16f, Play.Get<UISprite>("SettingPanel/MngFrame2").alpha, 2);

		int mark = Engine.LogLines.Count;
		p.Run("tap Btn/Twitter");
		Assert.Equal(0, Data.iFeverNum);
		Assert.DoesNotContain("[url]", Since(mark));

		p.Run("tap Btn/Line");
		Assert.Equal(1, Data.iFeverNum);
		Assert.Contains("[url] open https://line.example.com/share", Since(mark));
		// Line stamps today's date. A second call on the same day, at 635, adds no fever and opens
		// nothing.
		Assert.Equal(Today, PlayerPrefs.GetString("sLineTime"));
		mark = Engine.LogLines.Count;
		p.Run("send GameManager callLine");
		Assert.Equal(1, Data.iFeverNum);
		Assert.DoesNotContain("[url]", Since(mark));

		p.Run("tap SettingPanel/BtnClose", "wait 1");
		// The fever button's label shows the count earned, once the panel is closed.
		Assert.Equal("1", Text("FeverBtn/Text1"));
	}

	[Fact]
	public void ReviewGrantsOneSuperFeverOnce()
	{
		var p = InGame();
		p.Run("tap BtnSettingWigdet", "wait 1", "tap Btn/Review");
		Assert.Equal(1, Data.iSuperFeverNum);
		Assert.Contains("[url] open https://store.example.com/review", p.Log);
		// After one review the button is gone, so a second tap reports a miss.
		Assert.Equal("nothing to tap at Btn/Review", p.Run("tap Btn/Review"));

		p = p.Restart();
		// Restart starts again at the title, so the test enters the game itself. The prefs carry
		// the review over, so the button stays gone, and calling reviewMove directly grants
		// nothing.
		p.Run("wait 2", "tap BtnStart", "wait 8", "tap BtnSettingWigdet", "wait 1");
		Assert.Equal("nothing to tap at Btn/Review", p.Run("tap Btn/Review"));
		int mark = Engine.LogLines.Count;
		p.Run("send GameManager reviewMove");
		Assert.Equal(1, Data.iSuperFeverNum);
		Assert.DoesNotContain("[url]", Since(mark));

		// On an iPhone the review opens the iOS store's page.
		p = InGame();
		// The platform is set after start-up but before the tap, so the review chooses the iOS
		// page.
		Application.platform = RuntimePlatform.IPhonePlayer;
		p.Run("tap BtnSettingWigdet", "wait 1", "tap Btn/Review");
		Assert.Contains("[url] open https://store.example.com/ios/review", p.Log);
	}

	[Fact]
	public void FairyExplainsItselfThenItsVideoAndThePluginGiveASuperFever()
	{
		var p = InGame();
		// With no iFirstMovieFlg saved, the first fairy comes after 21 seconds with its
		// explanation and the overlay.
		p.Run("wait 21");
		Assert.True(Shown("Fairy") && Shown("FairyMsg") && Shown("ReadOverlay"));
		p.Run("tap FairyMsg", "wait 1");
		Assert.False(Shown("FairyMsg") || Shown("ReadOverlay"));
		// Reading the explanation saves iFirstMovieFlg, and the fairy leaves within 12 seconds.
		Assert.Equal(1, PlayerPrefs.GetInt("iFirstMovieFlg"));
		p.Run("wait 12");
		Assert.False(Shown("Fairy"));

		p.Run("wait 20");
		Assert.True(Shown("Fairy") && Shown("ApperTxt"));
		p.Run("tap Fairy", "wait 1");
		Assert.False(Shown("Fairy"));
		int mark = Engine.LogLines.Count;
		// Yes on the movie panel logs the reward call and grants a super fever at once. The
		// plugin's later callback at 691 grants a second one.
		p.Run("tap MoviePanel/BtnYes", "wait 1.5");
		Assert.Contains("[ads] playMovieReward", Since(mark));
		Assert.False(Shown("MoviePanel"));
		Assert.True(Shown("AddMsg"));
		Assert.Equal(1, Data.iSuperFeverNum);
		Assert.Equal("1", Text("SuperFeverBtn/Text1"));

		p.Run("send VideoReward setVideoRewardUnity", "wait 1.5");
		Assert.Equal(2, Data.iSuperFeverNum);
		Assert.Equal("2", Text("SuperFeverBtn/Text1"));
		Assert.True(Shown("AddMsg"));
	}

	[Fact]
	public void TheFirstFairyBlinksOnceAtATimeAndAFeverBeforeItsMessageKeepsTheMessageForTheNext()
	{
		var p = InGame("iFeverNum=1");
		// The loop polls every 0.05 s, for up to 30 s, until the fairy shows. Then 280 steps, 14 s
		// in all, count only the moments when the eye animation turns on.
		for (int i = 0; i < 600 && !Shown("Fairy"); i++) p.Run("wait 0.05");
		// Its eye blinks once, after 2 s of waiting and 9-10 s closed, then not again for over 2 s.
		UISpriteAnimation eye = Play.Get<UISpriteAnimation>("Fairy/Eye");
		int blinks = 0;
		for (int i = 0; i < 280; i++)
		{
			bool was = eye.enabled;
			p.Run("wait 0.05");
			if (eye.enabled && !was) blinks++;
		}
		Assert.Equal(1, blinks);

		// A fever started as the first fairy comes: it goes, and so does its explanation, till the next one.
		p = InGame("iFeverNum=1");
		for (int i = 0; i < 600 && !Shown("Fairy"); i++) p.Run("wait 0.05");
		// A fever started just as the first fairy appears removes the fairy and its message
		// without an exception. iFirstMovieFlg stays 0, so the next fairy explains itself.
		p.Run("tap FeverBtn", "wait 2");
		Assert.DoesNotContain("[exception]", p.Log);
		Assert.False(Shown("Fairy") || Shown("FairyMsg"));
		Assert.Equal(0, PlayerPrefs.GetInt("iFirstMovieFlg"));
	}

	[Fact]
	public void FairyTimerStopsDuringFeverAndWhileTheMoviePanelIsOpen()
	{
		var p = InGame("iFirstMovieFlg=1 iSuperFeverNum=1");
		// 28 s cover the 10-s fever plus 18 counted seconds. The fairy needs 21, so it appears
		// only after 3 more.
		p.Run("tap SuperFeverBtn", "wait 28");
		// Fever ran its 10 s: only 18 s have counted since it ended.
		Assert.False(Shown("Fairy"));
		p.Run("wait 3");
		Assert.True(Shown("Fairy"));

		// The fairy leads to the movie panel, and while the panel is open no time counts. After
		// No, 18 s are not enough, and 3 more bring the fairy.
		p.Run("tap Fairy", "wait 25");
		Assert.True(Shown("MoviePanel"));
		Assert.False(Shown("Fairy"));
		p.Run("tap MoviePanel/BtnNo", "wait 18");
		Assert.False(Shown("MoviePanel") || Shown("Fairy"));
		p.Run("wait 3");
		Assert.True(Shown("Fairy"));
	}

	[Fact]
	public void FeverButtonsMultiplyTapsAndEndRestoringAll()
	{
		var p = InGame("iSuperFeverNum=1 iFeverNum=2");
		int mark = Engine.LogLines.Count;
		Vector3 panel = Play.GM.goUIPanel.transform.localPosition;
		p.Run("tap SuperFeverBtn", "tap Item1");
		// Without a clear, a tap counts 1, 2 in a fever and 5 in a super fever. The settings and
		// fever buttons hide while a fever runs.
		Assert.Equal("+5", Text("AddMobNo"));
		Assert.Contains("[audio] play fever", Since(mark));
		Assert.Equal("fever2", Play.Get<UISprite>("Waku/Msg").spriteName);
		Assert.True(Shown("TimeGuageText/TimeGuage"));
		Assert.False(Shown("BtnSettingWigdet") || Shown("FeverBtn"));

		mark = Engine.LogLines.Count;
		// 10.5 s outlast the 10-s fever, so the next tap counts 1 again and the hour's music
		// returns.
		p.Run("wait 10.5", "tap Item2");
		Assert.Equal(panel, Play.GM.goUIPanel.transform.localPosition);	// the fever tap's shake put the panel back
		Assert.Equal("+1", Text("AddMobNo"));
		Assert.Contains("[audio] play " + Bgm, Since(mark));
		Assert.False(Shown("Waku") || Shown("TimeGuageText"));
		// The super fever button spent its last count and is gone; the fever button is back.
		Assert.False(Shown("SuperFeverBtn"));
		Assert.True(Shown("BtnSettingWigdet"));
		Assert.Equal("2", Text("FeverBtn/Text1"));

		p.Run("wait 1.5", "tap FeverBtn", "tap Item3");
		Assert.Equal("+2", Text("AddMobNo"));
		Assert.Equal("fever3", Play.Get<UISprite>("Waku/Msg").spriteName);
		p.Run("wait 10.5", "tap Item4");
		Assert.Equal("+1", Text("AddMobNo"));
		Assert.Equal("1", Text("FeverBtn/Text1"));
		// The four taps added 5 + 1 + 2 + 1 = 9, and the counter reads 9 below 45.
		Assert.Equal(45 - 9, int.Parse(Text("TotalCounter/Number")));
	}

	[Fact]
	public void FeverAfterAClearEndsAtTheClearMultiplier()
	{
		var p = InGame("clearFlg=1 iFeverNum=1");
		p.Run("tap Item1");
		// After a clear a tap counts 2 and a fever doubles it to 4. When the fever ends the count
		// is back to 2, and the fever button, with its one count spent, is gone.
		Assert.Equal("+2", Text("AddMobNo"));
		p.Run("wait 1.5", "tap FeverBtn", "tap Item2");
		Assert.Equal("+4", Text("AddMobNo"));
		p.Run("wait 10.5", "tap Item3");
		Assert.Equal("+2", Text("AddMobNo"));
		Assert.False(Shown("FeverBtn"));
	}

	[Fact]
	public void CameraButtonSharesAScreenshotAndGrantsAFeverOnceADay()
	{
		var p = InGame();
		// Half a second in, the interface is hidden for the screenshot. After 2 s more, the share
		// is logged, the interface is back, a fever is granted and sTweetTime is stamped today.
		p.Run("tap Camera", "wait 0.5");
		Assert.False(Shown("Items") || Shown("BtnSettingWigdet") || Shown("Panel/Camera") || Shown("TotalCounter"));
		Assert.Contains("[screenshot] Screenshot.png", p.Log);
		p.Run("wait 2");
		Assert.Contains("[share] text=\"https://twitter.example.com/share\"", p.Log);
		Assert.True(Shown("Items") && Shown("BtnSettingWigdet") && Shown("Panel/Camera") && Shown("TotalCounter"));
		Assert.Equal("1", Text("FeverBtn/Text1"));
		Assert.Equal(Today, PlayerPrefs.GetString("sTweetTime"));

		int mark = Engine.LogLines.Count;
		// A second share on the same day still opens the share but grants no second fever.
		p.Run("tap Camera", "wait 2.5");
		Assert.Contains("[share]", Since(mark));
		Assert.Equal(1, Data.iFeverNum);
	}
}
