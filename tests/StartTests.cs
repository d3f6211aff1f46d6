// The start (boot, title, scene moves, opening, game start) and the branches it rests on.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	/// <summary>A player whose opening is already seen, with extra saved prefs, at the title.</summary>
	static Play AtTitle(string prefs = "")
	{
		var p = Play.Saved(prefs);
		// One second of play from boot reaches the title.
		p.Run("wait 1");
		return p;
	}

	/// <summary>The hour band's background number, as GameManager.callBgAndBGM chooses it.</summary>
	static int Band(int hour) { return hour >= 6 && hour < 17 ? 1 : hour >= 17 && hour < 19 ? 2 : 3; }

	[Fact]
	public void BootGoesToTitleStartsAdsFetchAndKeepsGyroManager()
	{
		var p = new Play();
		p.Run("wait 1");
		Assert.Equal("Title", Engine.SceneName);
		Assert.Contains("[ads] AdAwake", p.Log);
		Assert.NotNull(Play.Find("GyroManager"));
	}

	[Fact]
	public void TitleShowsArtMusicAndAdsAndClearsThemWhenLeft()
	{
		var p = new Play();
		p.Run("wait 1");
		string title = p.Run("show");
		Assert.Contains("Bg(Clone) sprite=title_bg", title);
		Assert.Contains("Bat(Clone)", title);
		Assert.Contains("Thunder(Clone)", title);
		Assert.Contains("AudioManager playing bgm01", title);
		// A player with no saved prefs has no gallery button.
		Assert.DoesNotContain("BtnGallery", title);
		Assert.Contains("[ads] ctrlShowBanner 1 True", p.Log);
		Assert.Contains("[ads] ctrlShowIcon 1 True", p.Log);
		Assert.Contains("[ads] ctrlShowInters True", p.Log);
		Assert.Contains("[ads] Zucks banner Show", p.Log);

		// Leaving the title stops bgm01, hides the banner and removes the bat.
		p.Run("tap BtnStart", "wait 1");
		Assert.Contains("[audio] stop bgm01", p.Log);
		Assert.Contains("[ads] Zucks banner Hide", p.Log);
		Assert.Null(Play.Find("Bat"));
	}

	[Fact]
	public void TitleGalleryButtonOnlyWithGalleryFlagOne()
	{
		// A gallery flag of 2 shows no button. Only 1 does, and tapping it moves to GalleryScene.
		AtTitle("iGalleryFlg=2");
		Assert.Null(Play.Find("BtnGallery"));

		var p = AtTitle("iGalleryFlg=1");
		Assert.NotNull(Play.Find("BtnGallery"));
		p.Run("tap BtnGallery", "wait 1");
		Assert.Equal("GalleryScene", Engine.SceneName);
		Assert.NotNull(Play.Find("GalleryBg"));
	}

	[Fact]
	public void TitleButtonsAndSceneMoves()
	{
		var p = AtTitle("ClearStage=1");
		p.Run("tap BtnHelp");
		Assert.Contains("sprite=help_panel", p.Run("show HelpPanelTop"));
		// A second tap closes the help panel. Opening it again and sending delHelpObj also closes
		// it.
		p.Run("tap BtnHelp", "wait 0.1");
		Assert.Null(Play.Find("HelpPanelTop"));
		p.Run("tap BtnHelp", "send UIRoot delHelpObj", "wait 0.1");
		Assert.Null(Play.Find("HelpPanelTop"));
		p.Run("tap BtnMoreApp", "tap BtnPromotion");
		Assert.Contains("[ads] ctrlShowWall", p.Log);
		Assert.Contains("[android] com.amoad.amoadsdk.unity.WallPlugin.showWall", p.Log);

		// A stage beyond the next unlocked one goes back to the title; home too.
		p.Run("send UIRoot gameSceneMove 3", "wait 1");
		Assert.Equal("Title", Engine.SceneName);
		// Title lines so far: one from boot and one from the refused stage 3. homeMove adds a
		// third.
		Assert.Equal(2, p.Log.Split('\n').Count(l => l == "[scene] Title"));
		p.Run("send UIRoot homeMove", "wait 1");
		Assert.Equal(3, p.Log.Split('\n').Count(l => l == "[scene] Title"));

		// Each tuple holds a message, the scene it must reach and the saved ClearStage. With
		// ClearStage 1, "gameSceneMove 2" reaches Room002, while stage 3 is refused above. With
		// ClearStage 12, gameSceneMove reaches Room010.
		foreach (var (move, scene, clear) in new[] {
			("gameSceneMove", "Room002", 1), ("gameSceneMove", "Room010", 12), ("gameSceneMove 2", "Room002", 1),
			("roomSelectMove", "RoomSelectScene", 0), ("hintMove", "HintScene", 0), ("nextStageMove", "StageStart", 0),
			("mainSceneMove", "MainScene", 0) })
		{
			p = AtTitle("ClearStage=" + clear);
			p.Run("send UIRoot " + move, "wait 1");
			Assert.Equal(scene, Engine.SceneName);
			// Each move must log no exception.
			Assert.DoesNotContain("[exception]", p.Log);
		}
	}

	[Fact]
	public void NewUserSkipsTheOpeningAndReachesThePlainDoll()
	{
		var p = new Play();
		p.Run("wait 1", "tap BtnStart", "wait 1");
		Assert.Equal("OpenningScene", Engine.SceneName);
		// A new player's start goes to the opening, playing bgm03.
		Assert.Contains("AudioManager playing bgm03", p.Run("show AudioManager"));

		p.Run("tap BtnSkip", "wait 0.5");
		// Halfway into the one-second fade, its alpha lies strictly between the ends.
		Assert.InRange(Play.Get<UISprite>("SceneFadeOut").alpha, 0.2f, 0.8f);
		p.Run("wait 1");
		Assert.Equal("Title", Engine.SceneName);

		p.Run("tap BtnStart", "wait 1");
		Assert.Equal("MainScene", Engine.SceneName);
		Assert.NotNull(Play.Find("CharaStand"));
		Assert.Null(Play.Find("CharaStandSkin"));
		Assert.NotNull(Play.Find("TutorialPanel"));
		// A new player has no super-fever button.
		Assert.Null(Play.Find("SuperFeverBtn"));
		// No saved background yet: the hour's background alone, nothing to crossfade from.
		Assert.Single(new[] { 1, 2, 3 }, n => Play.Find("Panel/Bg" + n) != null);
		Assert.DoesNotContain("[exception]", p.Log);
	}

	[Fact]
	public void FirstRunSendsMainSceneToTheOpeningAndTheOpeningsEndRecordsIt()
	{
		var p = new Play();
		p.Run("wait 1", "tap BtnStart", "wait 1");
		Assert.Equal("OpenningScene", Engine.SceneName);
		// The opening builds no doll.
		Assert.Null(Play.Find("CharaStand"));

		// The opening's animation event ends it without the skip button.
		p.Run("send UIRoot endOpening", "wait 1.5");
		Assert.Equal("Title", Engine.SceneName);
		// The end of the opening saves iOPShowFlg as 1. After a restart, start goes straight to
		// MainScene, and no OpenningScene line is logged.
		Assert.Equal(1, PlayerPrefs.GetInt("iOPShowFlg"));

		p = p.Restart();
		p.Run("wait 1", "tap BtnStart", "wait 2");
		Assert.Equal("MainScene", Engine.SceneName);
		Assert.DoesNotContain("OpenningScene", p.Log);
	}

	[Fact]
	public void GameStartWithSavedPartsShowsSplashSkinnedDollCountersAndFeverButtons()
	{
		var p = AtTitle("iTutorialEndFlg=1 iNowSection=3 iPersonality=1 iPartsNo1=1 iPartsNo2=1 iPartsNo3=1 iSuperFeverNum=2 iFeverNum=1");
		p.Run("tap BtnStart", "wait 1");
		string main = p.Run("show Panel");
		Assert.Contains("Title(Clone) sprite=title_splash", main);
		Assert.Contains("CharaStandSkin(Clone)", main);
		Assert.Contains("HairGroup", main);
		Assert.Contains("Chair(Clone)", main);
		// While the title splash is up, the full-screen dummy collider takes taps meant for Item5.
		Assert.Equal("Item5 is covered by UIRoot/Panel/dummyColliderFull(Clone)", p.Run("tap Item5"));
		Assert.Contains("Guage5", main);
		Assert.Contains("BtnSettingWigdet(Clone)", main);
		Assert.Contains("Camera(Clone)", main);
		Assert.DoesNotContain("TutorialPanel", main);
		// The fever button labels show the saved counts, 2 and 1.
		Assert.Equal("2", Play.Get<UILabel>("SuperFeverBtn/Text1").text);
		Assert.Equal("1", Play.Get<UILabel>("FeverBtn/Text1").text);
		Assert.NotNull(Play.Find("Panel/AdfurikunMovieRewardUtility"));
		Assert.Contains("[ads] ctrlShowBanner 1 True", p.Log);

		p.Run("wait 4");
		Assert.Contains("[audio] play Title", p.Log);
		p.Run("wait 10");
		Assert.Null(Play.Find("Title(Clone)"));
		// After 14 s the splash is gone and the tap reaches Item5 with nothing reported.
		Assert.Equal("", p.Run("tap Item5"));
		Assert.DoesNotContain("[exception]", p.Log);
	}

	[Fact]
	public void BackgroundAndMusicFollowTheHourBandAndASavedOtherBandCrossfades()
	{
		// band % 3 + 1 maps 1 to 2, 2 to 3 and 3 to 1, so other always differs from band.
		int band = Band(DateTime.Now.Hour), other = band % 3 + 1;
		var p = new Play();
		// The prefs are set after the player is made and before its first wait, so the start reads
		// them.
		PlayerPrefs.SetInt("iOPShowFlg", 1);
		PlayerPrefs.SetString("sBgName", "Bg" + other);
		p.Run("wait 1", "tap BtnStart", "wait 1");

		Assert.NotNull(Play.Find("Panel/Bg" + band));
		Assert.Contains("AudioManager playing BGM" + band, p.Run("show AudioManager"));
		// The saved background name is overwritten with the current band's.
		Assert.Equal("Bg" + band, PlayerPrefs.GetString("sBgName"));
		UISprite before = Play.Get<UISprite>("Panel/Bg" + other);
		// The previously saved background stays above the new one at depth 2, fading out.
		Assert.Equal(2, before.depth);
		Assert.True(Play.Get<TweenAlpha>("Panel/Bg" + other).enabled);
		Assert.True(before.alpha < 1f);

		// Sixteen seconds on, the old background has been removed and only the band's remains.
		p.Run("wait 16");
		Assert.Null(Play.Find("Panel/Bg" + other));
		Assert.NotNull(Play.Find("Panel/Bg" + band));
	}
}
