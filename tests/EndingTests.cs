// The ending, the gallery save and reset, the gallery browse, and the rules they rest on.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;
using Random = UnityEngine.Random;

/// <summary>
/// Each test starts a game from saved prefs with Play.Game or Play.Saved, drives it with tap and
/// wait commands, then checks what is shown, sprite names, label texts, prefs and log lines. The
/// Play helpers look objects up in the running scene, so a test reads only the newest player's
/// state.
/// </summary>
public class EndingTests
{
	// A dressed doll in section 6 (eyes 3, skin, hair 2, bottoms 4, tops 5), personality 1.
	const string Sec6 = "iTutorialEndFlg=1 iNowSection=6 iPersonality=1 iSkinChangeFlg=1 iPartsNo1=3 iPartsNo2=1 iPartsNo3=2 iPartsNo4=4 iPartsNo5=5 ";
	// The same doll after section 7's event (accessories 5, 6, 8), quit with the ending pending: the next start plays it.
	const string Sec7 = Sec6 + "iNowSection=7 EndingPlay=1 iPartsNo7=5 iPartsNo8=6 iPartsNo9=8 ";
	/// <summary>
	/// Sec7Parts holds the ten slots 0 to 9 that iPartsNo1 to iPartsNo9 fill in Sec7. Slots 0 and 6
	/// stay 0 because neither string sets them. A save to a gallery slot must store exactly this
	/// array.
	/// </summary>
	static readonly int[] Sec7Parts = { 0, 3, 1, 2, 4, 5, 0, 5, 6, 8 };
	// Another doll, as a gallery slot holds it: eyes 7, skin, hair 5, bottoms 1, tops 2, accessories 4, 9, 11.
	const string OtherDoll = "0,7,1,5,1,2,0,4,9,11";

	// The doll's talk (EDFrameTap) to its last row, which starts the production; then the ending lines (EDTxtFrameTap) to their end.
	static readonly string[] DollTalk = { "tap FooterBtn", "wait 1", "tap FooterBtn", "wait 1", "tap FooterBtn", "wait 8" };
	/// <summary>
	/// Lines are three footer taps, each followed by a one-second wait. After DollTalk they run the
	/// ending table to its end, which is the logo in play or the gallery again in a replay.
	/// </summary>
	static readonly string[] Lines = { "tap FooterBtn", "wait 1", "tap FooterBtn", "wait 1", "tap FooterBtn", "wait 1" };
	// The logo (endingFinish 2), the music box (clear message), the footer (posting choice), "next": the gallery choice.
	static readonly string[] ToGalleryChoice = { "tap EDLogo", "wait 6", "tap MusicBox", "wait 1", "tap FooterBtn", "wait 1", "tap BtnNext", "wait 1" };

	/// <summary>Runs player commands; each tap must find its button.</summary>
	static void Do(Play p, params string[] lines)
	{
		// Run returns what a command printed besides the log, and a tap with no target prints a
		// message. Asserting an empty result makes a test fail at the command that missed. Tests
		// that expect a miss call p.Run directly.
		foreach (string l in lines) Assert.Equal("", p.Run(l));
	}


	/// <summary>A table's text column (6) at a row, as the footer shows it.</summary>
	static string Line(string table, int row)
	{
		// Loads the table from Resources under CSV/, takes line number row (0 is the first line),
		// and returns field 6 of its comma split with each '@' turned into a line break. For
		// example, Line("ED/ED1_3", 0) is the first ending line for personality 1 and ending 3.
		string text = ((TextAsset)Resources.Load("CSV/" + table)).text;
		return text.Split('\n')[row].Split(',')[6].Replace('@', '\n');
	}

	/// <summary>The sprites of the doll's accessories, sorted.</summary>
	static string[] Accessories()
	{
		// The sort uses the default string order, not the number order, so accessories 4, 9 and 11
		// come out as accessory_11, accessory_4, accessory_9, as the gallery test expects.
		return Engine.Objects.Where(g => g.activeInHierarchy && g.name.StartsWith("Accessory"))
			.Select(g => g.GetComponent<UISprite>().spriteName).OrderBy(s => s).ToArray();
	}

	[Fact]
	public void EndingAfterSection7RunsDollTalkProductionLinesLogoMusicBoxAndChoices()
	{
		var p = Game(Sec6);
		// Seeding UnityEngine.Random makes any random choice during the taps below repeat the same
		// way on each run.
		Random.InitState(3);
		for (int i = 0; i < 8; i++) Do(p, "tap Item1", "wait 0.5");
		// These commands close what the eight taps led to and answer yes. After the 8-second wait,
		// the next footer tap is the one that starts the ending, as the checks after the mark
		// show.
		Do(p, "wait 5", "tap FooterBtn", "wait 1", "tap FooterBtn", "wait 1", "tap FooterBtn", "wait 1", "tap BtnYes", "wait 8");
		// Since(mark) reads only the log lines printed after this count, so earlier music lines
		// cannot satisfy the audio checks.
		int mark = Engine.LogLines.Count;
		Do(p, "tap FooterBtn", "wait 3");
		// 8 taps on item 1 of the 85 the sections hold: under the normal threshold, ending 3.
		Assert.Contains("[audio] play END3 (loop)", Since(mark));
		Assert.Equal(Line("Event/EDDollTalk1", 0), Text("FooterSerif/Text"));
		Assert.Equal("face_mabuta3", Sprite("FaceGroup/Mabuta"));

		Do(p, "tap FooterBtn", "wait 1");
		// By the second talk row the sweat sprite is fully opaque and the shoes object is shown.
		Assert.Equal(1f, Play.Get<UISprite>("FaceGroup/Sweat").alpha);
		Assert.True(Shown("Pumps"));
		Do(p, "tap FooterBtn", "wait 1");
		Assert.Equal("face_tear1", Sprite("FaceGroup/Tear"));
		Assert.Equal("face_mabuta2", Sprite("FaceGroup/Mabuta"));	// cross-faded through Mabuta2 and back
		Assert.Contains("[audio] play edt_3", Since(mark));

		// The 8-second wait lets the production finish before its end state is read. Position y is
		// compared to one decimal place.
		Do(p, "tap FooterBtn", "wait 8");
		Transform doll = Play.Find("CharaStandSkin").transform;
		Assert.Equal(2f, doll.localScale.x);
		Assert.Equal(-340f, doll.localPosition.y, 1);
		Assert.True(Shown("EDWaku") && Shown("ArmED"));
		Assert.Equal(Line("ED/ED1_3", 0), Text("FooterSerif/Text"));
		Assert.Contains("[audio] play ed_1", Since(mark));

		Do(p, Lines);
		// Personality 1 with ending 3 gives logo 7, by the rule noted for personality 2: 1 + (3 -
		// 1) x 3.
		Assert.Equal("ED7_rogo", Sprite("EDLogo"));
		Assert.False(Shown("FooterSerif"));

		// A new mark keeps END3 from the start of the ending out of the search for END4.
		mark = Engine.LogLines.Count;
		Do(p, "tap EDLogo", "wait 6");
		Assert.Contains("[audio] play END4 (loop)", Since(mark));
		Assert.True(Shown("MusicBox"));
		Assert.False(Shown("EDLogo") || Shown("CharaStandSkin") || Shown("Items"));
		// resetFlg is saved as 1 as soon as the music box shows. The pending-reset test checks
		// that a later start acts on it.
		Assert.Equal(1, PlayerPrefs.GetInt("resetFlg"));
		Do(p, "tap MusicBox", "wait 1");
		Assert.Contains("[audio] play clear", Since(mark));
		Assert.Equal("完成おめでとうございます。", Text("FooterSerif/Text"));
		Do(p, "tap FooterBtn", "wait 1");
		Assert.True(Shown("Posting/BtnPost") && Shown("CharaStandSkin"));
		Assert.Equal(1f, Play.Find("CharaStandSkin").transform.localScale.x);
		Do(p, "tap BtnNext", "wait 1");
		Assert.False(Shown("Posting"));
		Assert.True(Shown("EDGalleryButton"));
	}

	[Theory]
	[InlineData(1, 1, 70, 1)]	// 70 of 85: 82%, at or above the happy threshold (80)
	[InlineData(1, 1, 50, 2)]	// 59%: between the normal (50) and happy thresholds
	[InlineData(1, 1, 30, 3)]	// 35%: below the normal threshold
	[InlineData(2, 1, 70, 3)]	// taps on another item than the personality's do not count
	public void EndingTypeFromTheTapsOnThePersonalitysItemAgainstTheThresholds(int personality, int item, int taps, int type)
	{
		// Sec7 carries EndingPlay=1, so the game goes straight into the ending and no taps are
		// needed. For the case (1, 1, 70, 1), the prefs gain "iPersonality=1 iItem5_1TapValue=70",
		// and the game picks ending 1 and music END1.
		var p = Game(Sec7 + "iPersonality=" + personality + " iItem5_" + item + "TapValue=" + taps);
		Assert.Equal(type, Play.GM.iEndingType);
		Assert.Contains("[audio] play END" + type + " (loop)", p.Log);
		// The doll talk table follows the personality whatever the ending type, so the case (2, 1,
		// 70, 3) reads EDDollTalk2.
		Assert.Equal(Line("Event/EDDollTalk" + personality, 0), Text("FooterSerif/Text"));
	}

	[Fact]
	public void LogoNumberFromPersonalityAndType_DontSaveGoesOnToResetButtonClearMessageAndHint()
	{
		// No tap value is saved, so the count is 0, under the normal threshold, and the ending is
		// type 3.
		var p = Game(Sec7 + "iPersonality=2");
		Do(p, DollTalk);
		Assert.Equal(Line("ED/ED2_3", 0), Text("FooterSerif/Text"));
		Do(p, Lines);
		Assert.Equal("ED8_rogo", Sprite("EDLogo"));	// personality 2 + (ending 3 - 1) x 3

		Do(p, ToGalleryChoice);
		// Choosing not to save from the slot list hides the list and goes on to the reset screen.
		Do(p, "tap EDGalleryButton", "wait 1", "tap NonSaveBtn", "wait 1");
		Assert.False(Shown("GalleryBg") || Shown("NonSaveBtn") || Shown("CommonText"));
		Assert.True(Shown("BtnClearResetWigdet") && Shown("ClearMsg") && Shown("Hint"));
		// Enumerable.Range(1, 10) covers slots 1 to 10, so no slot's ending type is written.
		Assert.All(Enumerable.Range(1, 10), i => Assert.False(PlayerPrefs.HasKey("GalleryEndindType" + i)));
	}

	[Fact]
	public void SaveToAnEmptySlotThenTheResetStartsANewDoll()
	{
		// 70 taps on item 1 give ending 1, as in the first theory case. clearFlg=1 marks a game
		// cleared before, which shows in the double tap count after the reset.
		var p = Game(Sec7 + "clearFlg=1 iItem5_1TapValue=70");
		Do(p, DollTalk);
		Do(p, Lines);
		Do(p, ToGalleryChoice);
		Do(p, "tap EDGalleryButton", "wait 1");
		Assert.Equal("どのファイルに\n保存しますか?", Text("CommonText/Text"));
		Assert.True(Shown("NonSaveBtn"));
		// With no gallery prefs saved, every slot can be tapped and none shows the floppy that
		// marks a used slot.
		Assert.All(Enumerable.Range(1, 10), i =>
			Assert.True(Play.Get<BoxCollider>("GalleryBtn" + i).enabled && !Shown("GalleryBtn" + i + "/Floppy")));

		Do(p, "tap GalleryBtn1", "wait 1");
		Assert.False(Shown("EDGalleryConfirm") || Shown("GalleryBg") || Shown("NonSaveBtn"));
		Assert.Equal("ファイルが保存されました。", Text("FooterSerif/Text"));
		// An empty slot saves at once, with no confirm step. The slot's arrays take Sec7's parts,
		// personality 1 and ending type 1.
		Assert.Equal(Sec7Parts, PlayerPrefsX.GetIntArray("GalleryPartsNo1"));
		Assert.Equal(1, PlayerPrefs.GetInt("GalleryPersonality1"));
		Assert.Equal(1, PlayerPrefs.GetInt("GalleryEndindType1"));

		Do(p, "tap FooterBtn", "wait 1");
		Assert.True(Shown("BtnClearResetWigdet") && Shown("ClearMsg"));
		// After a save, the hint stays hidden, unlike the no-save path, where it shows.
		Assert.False(Shown("Hint") || Shown("FooterSerif"));
		int mark = Engine.LogLines.Count;
		Do(p, "tap BtnClearResetWigdet", "wait 3");
		Assert.False(Shown("BtnClearResetWigdet") || Shown("ClearMsg") || Shown("MusicBox") || Shown("TutorialPanel"));
		Assert.True(Shown("Panel/CharaStand") && Shown("Items/Item1") && Shown("BtnSettingWigdet") && Shown("Panel/Camera"));
		Assert.Equal("12", Text("TotalCounter/Number"));
		Assert.Contains("[audio] play " + Bgm + " (loop)", Since(mark));
		// The reset starts over at section 0, both in memory and in prefs, while the tutorial
		// stays marked as done.
		Assert.Equal(0, Data.iNowSection);
		Assert.Equal(0, PlayerPrefs.GetInt("iNowSection"));
		Assert.Equal(1, PlayerPrefs.GetInt("iTutorialEndFlg"));
		Do(p, "tap Item2", "wait 1");
		Assert.Equal(2, Data.iItemTapValue[0, 2]);	// a cleared game counts taps double
	}

	[Fact]
	public void UsedSlotPreviewsItsDollAndAsks_NoGoesBack_YesSavesOverIt()
	{
		// Slot 1 already holds OtherDoll with personality 3 and ending 2, so tapping it must
		// preview that doll and ask first.
		var p = Game(Sec7 + "iItem5_1TapValue=70 GalleryPartsNo1=" + OtherDoll + " GalleryPersonality1=3 GalleryEndindType1=2");
		Do(p, DollTalk);
		Do(p, Lines);
		Do(p, ToGalleryChoice);
		Do(p, "tap EDGalleryButton", "wait 1");
		Assert.True(Shown("GalleryBtn1/Floppy"));

		Do(p, "tap GalleryBtn1", "wait 1");
		Assert.True(Shown("EDGalleryConfirm/BtnYes"));
		Assert.False(Shown("GalleryBg") || Shown("NonSaveBtn"));
		// While the confirm is open the doll wears the slot's parts: eyes 7, hair 5, bottoms 1.
		// Nothing is written until the player says yes.
		Assert.Equal("face_eye7", Sprite("FaceGroup/Eyes"));
		Assert.Equal("Hair5_front", Sprite("HairFront"));
		Assert.Equal("botomusu1", Sprite("LegGroup/Bottoms"));
		Assert.Equal(2, PlayerPrefs.GetInt("GalleryEndindType1"));

		Do(p, "tap BtnNo", "wait 1");
		Assert.False(Shown("EDGalleryConfirm"));
		Assert.True(Shown("GalleryBg") && Shown("NonSaveBtn"));
		Assert.Equal("どのファイルに\n保存しますか?", Text("CommonText/Text"));
		// Answering no returns to the slot list and leaves the slot's saved personality 3 as it
		// was.
		Assert.Equal(3, PlayerPrefs.GetInt("GalleryPersonality1"));

		Do(p, "tap GalleryBtn1", "wait 1", "tap BtnYes", "wait 1");
		Assert.Equal("ファイルが保存されました。", Text("FooterSerif/Text"));
		Assert.Equal(Sec7Parts, PlayerPrefsX.GetIntArray("GalleryPartsNo1"));
		Assert.Equal(1, PlayerPrefs.GetInt("GalleryPersonality1"));
		Assert.Equal(1, PlayerPrefs.GetInt("GalleryEndindType1"));
		// After the overwrite the doll shows the current parts again, eyes 3 and accessories 5, 6
		// and 8, not the preview.
		Assert.Equal("face_eye3", Sprite("FaceGroup/Eyes"));
		Assert.Equal(new[] { "accessory_5", "accessory_6", "accessory_8" }, Accessories());
	}

	[Fact]
	public void ResetLeftPendingRunsAtTheNextStart_ClearingTapValuesAndPartsButNotTheGallery()
	{
		// EndingPlay=0 with resetFlg=1 stands for a game quit after the ending reached the music
		// box. The reset is expected to run during start-up, before any command.
		var p = Game(Sec7 + "EndingPlay=0 resetFlg=1 clearFlg=1 iItem5_1TapValue=7 iItem2_3TapValue=4 iTotalTapValue=5"
			+ " GalleryPartsNo1=" + OtherDoll + " GalleryPersonality1=3 GalleryEndindType1=2");
		Assert.Equal(0, PlayerPrefs.GetInt("resetFlg"));
		Assert.Equal(0, Data.iNowSection);
		Assert.Equal(0, Data.iPersonality);
		Assert.Equal(13, Play.Get<GameSettingMng>("GameManager").iAccessoryArray.Count);
		// The indexes follow the key names: iItem5_1TapValue is [5, 1] and iItem2_3TapValue is [2,
		// 3].
		Assert.Equal(0, Data.iItemTapValue[5, 1] + Data.iItemTapValue[2, 3]);
		Assert.Equal(0, PlayerPrefs.GetInt("iItem5_1TapValue") + PlayerPrefs.GetInt("iItem2_3TapValue") + PlayerPrefs.GetInt("iTotalTapValue"));
		// Range(1, 9) covers part slots 1 to 9, and for each one the prefs value and the in-memory
		// value must add up to zero.
		Assert.All(Enumerable.Range(1, 9), i => Assert.Equal(0, PlayerPrefs.GetInt("iPartsNo" + i) + Data.iPartsNo[i]));
		Assert.True(Shown("Panel/CharaStand") && Shown("Items/Item1"));
		Assert.False(Shown("CharaStandSkin") || Shown("FooterSerif"));
		// The slot is compared as the comma-joined string it was saved from, so the reset must
		// leave every gallery value as it was.
		Assert.Equal(OtherDoll, string.Join(",", PlayerPrefsX.GetIntArray("GalleryPartsNo1")));
		Assert.Equal(3, PlayerPrefs.GetInt("GalleryPersonality1"));
		Assert.Equal(2, PlayerPrefs.GetInt("GalleryEndindType1"));
	}

	[Fact]
	public void GalleryFromSettingsReplaysASavedDollAndBackRestoresTheGame()
	{
		// Section 1 with 3 taps saved on item 1 slot 2 lets the test check, after the gallery,
		// that the game's state comes back.
		var p = Game("iTutorialEndFlg=1 iNowSection=1 iItem1_2TapValue=3 GalleryPartsNo2=" + OtherDoll + " GalleryPersonality2=3 GalleryEndindType2=2");
		Do(p, "tap BtnSettingWigdet", "wait 1", "tap SettingPanel/BtnGallery", "wait 1");
		Assert.False(Shown("SettingPanel"));
		Assert.True(Shown("GalleryBtn2/Floppy") && Shown("BackBtn"));
		UISprite empty = Play.Get<UISprite>("GalleryBtn1");
		// An empty slot is tinted dark (red 0.2, compared to three places) and takes no tap. That
		// is why the miss is read from p.Run and not passed through Do.
		Assert.Equal(0.2f, empty.color.r, 3);
		Assert.Equal("nothing to tap at GalleryBtn1", p.Run("tap GalleryBtn1"));
		Assert.Equal("ギャラリーモードでは\n過去に作成したマイドールとの\n思い出を振り返れます。", Text("CommonText/Text"));

		int mark = Engine.LogLines.Count;
		Do(p, "tap GalleryBtn2", "wait 4");
		Assert.False(Shown("GalleryBg") || Shown("BackBtn") || Shown("ReadOverlay"));
		// The replay takes its ending type and personality from slot 2 (2 and 3), not from the
		// game's own state.
		Assert.Equal(2, Play.GM.iEndingType);
		Assert.Equal(3, Data.iPersonality);
		Assert.Contains("[audio] play END2 (loop)", Since(mark));
		Assert.Equal("face_eye7", Sprite("FaceGroup/Eyes"));
		Assert.Equal("Hair5_front", Sprite("HairFront"));
		Assert.Equal("tops2", Sprite("Chest/Tops"));
		Assert.Equal(new[] { "accessory_11", "accessory_4", "accessory_9" }, Accessories());
		Assert.Equal(Line("Event/EDDollTalk3", 0), Text("FooterSerif/Text"));
		Do(p, DollTalk);
		// Ending tables are named by personality, then ending type: personality 3 with ending 2
		// reads ED3_2.
		Assert.Equal(Line("ED/ED3_2", 0), Text("FooterSerif/Text"));

		Do(p, Lines);
		Assert.False(Shown("EDLogo") || Shown("FooterSerif"));
		// In a replay, the end of the ending lines leads back to the gallery list instead of the
		// logo.
		Assert.True(Shown("GalleryBg") && Shown("BackBtn") && Shown("CommonText"));

		mark = Engine.LogLines.Count;
		Do(p, "tap BackBtn", "wait 2");
		Assert.False(Shown("GalleryBg") || Shown("BackBtn") || Shown("CommonText") || Shown("ReadOverlay") || Shown("CharaStandSkin"));
		Assert.True(Shown("Panel/CharaStand") && Shown("Items/Item1") && Shown("BtnSettingWigdet") && Shown("Panel/Camera"));
		Assert.Contains("[audio] play " + Bgm + " (loop)", Since(mark));
		// Back from the gallery, the flag is cleared and the game's parts return (slot 1 is 0
		// again). One tap on Item2 raises [1, 2] from 3 to 4, a single count, because this game is
		// not cleared.
		Assert.False(Data.bGalleryFlg);
		Assert.Equal(0, Data.iPartsNo[1]);
		Do(p, "tap Item2", "wait 1");
		Assert.Equal(4, Data.iItemTapValue[1, 2]);
	}

	[Fact]
	public void SceneGalleryScene_FromTheTitleOpensTheGalleryAndReplaysASlot()
	{
		// Saved stops at the title instead of entering MainScene. iGalleryFlg=1 is saved so the
		// title offers BtnGallery.
		var p = Play.Saved("iTutorialEndFlg=1 iGalleryFlg=1 GalleryPartsNo3=" + OtherDoll + " GalleryPersonality3=1 GalleryEndindType3=1");
		Do(p, "wait 1", "tap BtnGallery", "wait 8");
		Assert.Equal("GalleryScene", Engine.SceneName);
		Assert.True(Shown("GalleryBtn3/Floppy") && Shown("BackBtn"));
		Assert.Equal("nothing to tap at GalleryBtn1", p.Run("tap GalleryBtn1"));
		// The gallery scene has no settings button, so this tap reports a miss.
		Assert.Equal("nothing to tap at BtnSettingWigdet", p.Run("tap BtnSettingWigdet"));

		int mark = Engine.LogLines.Count;
		Do(p, "tap GalleryBtn3", "wait 4");
		// Slot 3's ending type 1 picks END1 and its personality 1 picks EDDollTalk1.
		Assert.Contains("[audio] play END1 (loop)", Since(mark));
		Assert.Equal("face_eye7", Sprite("FaceGroup/Eyes"));
		Assert.Equal(Line("Event/EDDollTalk1", 0), Text("FooterSerif/Text"));
		Do(p, DollTalk);
		Do(p, Lines);
		Assert.True(Shown("GalleryBg") && Shown("BackBtn"));
		Do(p, "tap BackBtn", "wait 2");
		Assert.True(Shown("Items/Item1") && !Shown("GalleryBg"));
	}
}
