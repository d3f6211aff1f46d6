// The tutorial, item and doll taps, section events, part change, the idle doll, and the rules they rest on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;
using Random = UnityEngine.Random;

public class PlayTests
{
	/// <summary>
	/// Done marks the tutorial as finished. Skin and Dressed each extend the string before them, so
	/// Dressed holds every pref of Skin and of Done. Each string is a run of space-separated
	/// key=value pairs passed to Game.
	/// </summary>
	const string Done = "iTutorialEndFlg=1 ";
	const string Skin = Done + "iPartsNo1=2 iPartsNo2=1 iSkinChangeFlg=1 ";
	const string Dressed = Skin + "iPartsNo3=1 iPartsNo4=2 iPartsNo5=3 iPersonality=1 ";

	/// <summary>
	/// Each tap on Item{item} is followed by a 0.3 s wait, so n taps take n × 0.3 s of play time: 4
	/// taps take 1.2 s.
	/// </summary>
	static void Taps(Play p, int item, int n)
	{
		for (int i = 0; i < n; i++) p.Run("tap Item" + item, "wait 0.3");
	}

	/// <summary>
	/// Reads the fill fraction of the named UISprite. The assertions below pair 1 tap with 0.125
	/// and 7 taps with 0.875, which is taps divided by 8.
	/// </summary>
	static float Fill(string path) { return Play.Get<UISprite>(path).fillAmount; }
	static int Pref(string key) { return PlayerPrefs.GetInt(key); }

	/// <summary>A table's rows, split at commas, "@" shown as a line break.</summary>
	static string[][] Table(string name)
	{
		// The cast throws if CSV/name is missing or is not a TextAsset.
		string text = ((TextAsset)Resources.Load("CSV/" + name)).text;
		// Empty lines are dropped, so a trailing newline adds no row. '@' is replaced before the
		// comma split, so "a@b,c" becomes ["a\nb", "c"].
		return text.Split('\n').Where(l => l.Length > 0).Select(l => l.Replace('@', '\n').Split(',')).ToArray();
	}

	[Fact]
	public void TutorialStepsEveryTenTapsShowsCursorsAndEndsWithCameraButton()
	{
		var p = new Play();
		// Reaches the main game as a new player. Skip the opening, which returns to the title,
		// then start again.
		p.Run("wait 1", "tap BtnStart", "wait 1", "tap BtnSkip", "wait 2", "tap BtnStart", "wait 9");
		Assert.Equal("Tutorial1", Sprite("TutorialPanel"));
		Assert.Contains("anim=CharaStand@Face", p.Run("show CharaStand"));
		p.Run("tap CharaStand", "wait 0.1");
		// The counter counts down. After the doll tap it shows 45, and the 40 item taps below take
		// it to 5, one each.
		Assert.Equal("45", Text("TotalCounter/Number"));

		var steps = new List<string>();
		// Taps the items in turn and, every tenth tap, records the tutorial sprite ("-" once the
		// panel is gone) plus which cursors and the camera button exist.
		for (int i = 1; i <= 40; i++)
		{
			// i % 5 + 1 cycles 2, 3, 4, 5, 1: i=1 gives Item2 and i=5 gives Item1.
			p.Run("tap Item" + (i % 5 + 1), "wait 0.1");
			if (i % 10 == 0)
				steps.Add((Play.Find("TutorialPanel") ? Sprite("TutorialPanel") : "-") + (Play.Find("Cursor") ? "+cursor" : "")
					+ (Play.Find("CursorSetting") ? "+setting" : "") + (Play.Find("Panel/Camera") ? "+camera" : ""));
		}
		Assert.Equal(new[] { "Tutorial2", "Tutorial3+cursor", "Tutorial4+setting", "-+camera" }, steps);
		Assert.Equal(1, Pref("iTutorialEndFlg"));
		Assert.Equal("5", Text("TotalCounter/Number"));

		// changeMsg's notice, as the designer's wiring sends it: the tutorial panel and cursor with the settings button locked, then closed.
		p = Game("");
		p.Run("send GameManager changeMsg");
		Assert.Equal("Tutorial3", Sprite("TutorialPanel"));
		Assert.NotNull(Play.Find("Cursor"));
		// Several settings buttons can exist. At least one has its collider disabled now, and
		// every one is enabled after the second send.
		Assert.Contains(Player.Find("BtnSettingWigdet"), b => !b.GetComponent<BoxCollider>().enabled);
		Assert.Contains("[audio] play window", p.Log);
		p.Run("send GameManager changeMsg");
		Assert.Null(Play.Find("TutorialPanel"));
		Assert.Null(Play.Find("Cursor"));
		Assert.All(Player.Find("BtnSettingWigdet"), b => Assert.True(b.GetComponent<BoxCollider>().enabled));
	}

	[Fact]
	public void TutorialStepsOnMultiplesOfTenOfTheSavedTotal()
	{
		// Steps fall on multiples of ten of the saved total, not of this run's taps. From 15, 4
		// taps reach 19 (still Tutorial1), the 5th reaches 20 (Tutorial2), 9 more reach 29 and the
		// next reaches 30 (Tutorial3).
		var p = Game("iTotalTapValue=15");
		Taps(p, 1, 4);
		Assert.Equal("Tutorial1", Sprite("TutorialPanel"));
		Taps(p, 2, 1);
		Assert.Equal("Tutorial2", Sprite("TutorialPanel"));
		Taps(p, 3, 9);
		Assert.Equal("Tutorial2", Sprite("TutorialPanel"));
		Taps(p, 4, 1);
		Assert.Equal("Tutorial3", Sprite("TutorialPanel"));
	}

	[Fact]
	public void ItemTapFillsGaugesSavesTalksFromTheSectionTableAndComesBackAfterRestart()
	{
		// The saved personality 2 and section 3 go with the table ItemTap2_3 read below.
		var p = Game(Skin + "iPartsNo3=4 iNowSection=3 iPersonality=2");
		Assert.Equal("face_mabuta5", Sprite("FaceGroup/Mabuta"));
		p.Run("tap Item2");
		// The tap starts an iTween on the item. After 0.3 s the item sits at (-120, 0, 0).
		Assert.NotNull(Play.Find("Item2").GetComponent<iTween>());
		p.Run("wait 0.3");
		Assert.Equal(new Vector3(-120, 0, 0), Play.Find("Item2").transform.localPosition);
		// The tap is saved per section and item as iItem3_2TapValue, and also added to
		// iTotalTapValue.
		Assert.Equal(1, Pref("iItem3_2TapValue"));
		Assert.Equal(1, Pref("iTotalTapValue"));
		// With 8 taps to a section, one tap leaves 8 − 1 = 7 on the counter, and both gauges fill
		// to 1/8 = 0.125.
		Assert.Equal("7", Text("TotalCounter/Number"));
		Assert.Equal(0.125f, Fill("TotalCounter/Guage"));
		Assert.Equal(0.125f, Fill("Guage2/Guage"));
		Assert.Equal("+1", Text("AddMobNo"));
		Assert.NotNull(Play.Find("TapEffect"));
		Assert.Contains("[audio] play tap", p.Log);

		// Single needs exactly one row whose index-6 cell equals the line shown. Cell 0 of that
		// row names the voice played, and cells 1 to 3 give the face sprite suffixes.
		string[] row = Table("ItemTap2_3").Single(r => r[6] == Text("Serif/Text"));
		Assert.Contains("[audio] play " + row[0], p.Log);
		Assert.Equal(new[] { "face_mabuta" + row[1], "face_eyebrows" + row[2], "face_mouth" + row[3] },
			new[] { Sprite("FaceGroup/Mabuta"), Sprite("FaceGroup/Eyebrows"), Sprite("FaceGroup/Mouth") });
		// Five seconds on, the line and the "+1" are gone and the face is back to face_mabuta5.
		p.Run("wait 5");
		Assert.Null(Play.Find("Serif"));
		Assert.Null(Play.Find("AddMobNo"));
		Assert.Equal("face_mabuta5", Sprite("FaceGroup/Mabuta"));

		// Restart keeps the prefs, so the counter, the gauge and hair 4 come back from them.
		p = p.Restart();
		p.Run("wait 1", "tap BtnStart", "wait 9");
		Assert.Equal("7", Text("TotalCounter/Number"));
		Assert.Equal(0.125f, Fill("Guage2/Guage"));
		Assert.Equal("Hair4_front", Sprite("HairFront"));
	}

	[Fact]
	public void DollTapTapsARandomItemMovesTheDollAndPlaysItsSound()
	{
		var p = Game(Done + "iPartsNo1=2 iNowSection=1");
		p.Run("tap CharaStand", "wait 0.2");
		// Across items 1 to 5 of section 1 exactly one tap is recorded, whichever item the doll
		// tap picked.
		Assert.Equal(1, Enumerable.Range(1, 5).Sum(i => Pref("iItem1_" + i + "TapValue")));
		Assert.Equal("7", Text("TotalCounter/Number"));
		Assert.Contains("[audio] play tapGirl", p.Log);
		// The doll plays Move at once and is back on Body 3 s later.
		Assert.Contains("anim=CharaStand@Move", p.Run("show CharaStand"));
		p.Run("wait 3");
		Assert.Contains("anim=CharaStand@Body", p.Run("show CharaStand"));
	}

	[Fact]
	public void FullCounterRunsTheSectionEventAndSkipReachesTheSameState()
	{
		// The saved 44 plus one tap reaches 45. That starts section 1 at once: iNowSection becomes
		// 1 and an eye part from 1 to 7 is saved.
		var p = Game(Done + "iTotalTapValue=44");
		p.Run("tap Item1");
		Assert.Equal(1, Pref("iNowSection"));
		int eye = Pref("iPartsNo1");
		Assert.InRange(eye, 1, 7);
		p.Run("wait 3");
		// Each row's first cell is a footer line, and the rows are shown in order as the footer is
		// tapped.
		string[][] ev = Table("Event/Event1");
		Assert.NotNull(Play.Find("IllustSection1"));
		Assert.NotNull(Play.Find("SkipEventBtn"));
		Assert.Equal(0f, Play.Find("CurtainRight").transform.localPosition.x);
		Assert.Equal(ev[0][0], Text("FooterSerif/Text"));

		p.Run("tap FooterBtn", "wait 2");
		Assert.Equal(ev[1][0], Text("FooterSerif/Text"));
		Assert.Contains("[audio] play ev_1", p.Log);
		Assert.Null(Play.Find("IllustSection1"));
		// With no wait after the tap, the footer is caught mid-iTween.
		p.Run("tap FooterBtn");
		Assert.NotNull(Play.Find("FooterSerif").GetComponent<iTween>());
		p.Run("wait 1");
		Assert.NotNull(Play.Find("Manual"));
		p.Run("tap FooterBtn", "wait 1");
		Assert.NotNull(Play.Find("AnswerButton/BtnYes"));
		// The third footer tap swaps the footer button for the yes/no answer.
		Assert.Null(Play.Find("FooterBtn"));

		p.Run("tap BtnYes", "wait 1");
		Assert.NotNull(Play.Find("Loading"));
		p.Run("wait 7");
		Assert.Equal("face_eye" + eye, Sprite("FaceGroup/Eyes"));
		// Row eye − 1 of Event/Eyes holds the line for the drawn eye: eye 3 reads row 2.
		Assert.Equal(Table("Event/Eyes")[eye - 1][0], Text("FooterSerif/Text"));
		p.Run("tap FooterBtn", "wait 2");
		Assert.Null(Play.Find("FooterSerif"));
		Assert.Null(Play.Find("SkipEventBtn"));
		// After the event the counter shows 8. The tap below and the 7 taps at the section-2 step
		// use those 8 up.
		Assert.Equal("8", Text("TotalCounter/Number"));
		p.Run("tap Item2", "wait 0.2");
		// No personality is saved yet, so the line comes from ItemTap0_1.
		Assert.Contains(Table("ItemTap0_1"), r => r[6] == Text("Serif/Text"));

		// Section 2 skipped: the skin doll and its line at once, then the footer continues the game.
		Taps(p, 3, 7);
		// Three seconds lets the section-2 event start before it is skipped.
		p.Run("wait 3", "tap SkipEventBtn", "wait 1");
		Assert.Null(Play.Find("IllustSection2"));
		Assert.NotNull(Play.Find("CharaStandSkin"));
		Assert.Equal("face_eye" + eye, Sprite("FaceGroup/Eyes"));
		Assert.Equal(Table("Event/Skin")[0][0], Text("FooterSerif/Text"));
		p.Run("tap FooterBtn", "wait 2");
		Assert.Null(Play.Find("FooterSerif"));
		Assert.Equal("8", Text("TotalCounter/Number"));
		// The item colliders are enabled again, so play goes on.
		Assert.True(Play.Find("Item1").GetComponent<BoxCollider>().enabled);
		p.Run("tap Item2", "wait 0.2");
		Assert.Contains(Table("ItemTap0_2"), r => r[6] == Text("Serif/Text"));
	}

	[Fact]
	public void PersonalityTiesGoToTheLowerItemAndItemsFourAndFiveDoNotCount()
	{
		// Sums over all sections of items 1, 2, 3 once the hair comes (the tap on item 3 ends section 2).
		foreach (var c in new[] { ("10 10 4 50", 1), ("4 10 9 50", 2), ("10 9 9 0", 1), ("4 3 4 50", 3) })
		{
			string[] v = c.Item1.Split(' ');
			Game(Skin + "iNowSection=2 iTotalTapValue=7 iItem0_1TapValue=" + v[0] + " iItem0_2TapValue=" + v[1]
				+ " iItem0_3TapValue=" + v[2] + " iItem0_4TapValue=" + v[3]).Run("tap Item3");
			Assert.Equal(3, Pref("iNowSection"));
			Assert.Equal(c.Item2, Pref("iPersonality"));
			// Checks the value held in memory as well as the saved one.
			Assert.Equal(c.Item2, Play.GM.gDM.iPersonality);
		}
	}

	[Fact]
	public void AccessoriesAreThreeDistinctDrawsSavedInSlotsSevenToNine()
	{
		// Seeds under which the same list index comes up twice: only the removal of each pick keeps them apart.
		foreach (int seed in new[] { 5, 10, 12 })
		{
			// A tap from a saved total of 7 ends section 6, and the accessories are drawn then.
			var p = Game(Dressed + "iNowSection=6 iTotalTapValue=7");
			Random.InitState(seed);
			p.Run("tap Item1");
			int[] acc = { Pref("iPartsNo7"), Pref("iPartsNo8"), Pref("iPartsNo9") };
			Assert.Equal(3, acc.Distinct().Count());
			Assert.All(acc, a => Assert.InRange(a, 1, 12));
			// Comparing against three values also requires iPartsNo to end at slot 9.
			Assert.Equal(acc, Play.GM.gDM.iPartsNo.Skip(7).ToArray());
		}
	}

	[Fact]
	public void PartChangeRedrawsTheChosenPartToADifferentNumberAndShowsIt()
	{
		// The first draw after the seed is the saved hair, so the change must draw again.
		Random.InitState(9);
		// Random.Range over ints excludes the top, so the hair is 1 to 5.
		int hair = Random.Range(1, 6);
		var p = Game(Dressed.Replace("iPartsNo3=1", "iPartsNo3=" + hair) + "iNowSection=5 iTotalTapValue=7");
		p.Run("tap Item1", "wait 3", "tap FooterBtn", "wait 1", "tap FooterBtn", "wait 1", "tap FooterBtn", "wait 1");
		Assert.NotNull(Play.Find("PartsChangePanel"));
		Assert.Null(Play.Find("FooterSerif"));
		// Choosing hair and then answering No returns to the panel, with BtnKeep still there.
		p.Run("tap BtnHair", "wait 1", "tap BtnNo", "wait 1");
		Assert.NotNull(Play.Find("PartsChangePanel/BtnKeep"));
		p.Run("tap BtnHair", "wait 1");
		// Reseeding makes the change's first draw equal the saved hair, so NotEqual proves a
		// second draw.
		Random.InitState(9);
		p.Run("tap BtnYes");
		int now = Pref("iPartsNo3");
		Assert.NotEqual(hair, now);
		Assert.InRange(now, 1, 5);
		p.Run("wait 8");
		Assert.Equal("Hair" + now + "_front", Sprite("HairFront"));
		Assert.Equal(Table("Event/Hair")[now - 1][0], Text("FooterSerif/Text"));
		p.Run("tap FooterBtn", "wait 2");
		Assert.Equal("8", Text("TotalCounter/Number"));
		// Slots 1 to 5: only slot 3 changed, and the rest keep Dressed's 2, 1, 2, 3.
		Assert.Equal(new[] { 2, 1, now, 2, 3 }, Play.GM.gDM.iPartsNo.Skip(1).Take(5).ToArray());
	}

	[Fact]
	public void PartChangeKeepClosesThePanelWithAllPartsKept()
	{
		var p = Game(Dressed + "iNowSection=5 iTotalTapValue=7");
		p.Run("tap Item1", "wait 3", "tap FooterBtn", "wait 1", "tap FooterBtn", "wait 1", "tap FooterBtn", "wait 1", "tap BtnKeep", "wait 4");
		Assert.Null(Play.Find("PartsChangePanel"));
		Assert.Null(Play.Find("CurtainRight"));
		Assert.Equal("8", Text("TotalCounter/Number"));
		// Keep leaves slots 1 to 5 exactly as Dressed saved them.
		Assert.Equal(new[] { 2, 1, 1, 2, 3 }, Play.GM.gDM.iPartsNo.Skip(1).Take(5).ToArray());
		Assert.Equal("Hair1_front", Sprite("HairFront"));
	}

	[Fact]
	public void CounterLabelIsClampedAtZeroWhenATapOvershoots()
	{
		// After a clear each tap counts 2, so 7 + 2 passes the section's 8.
		var p = Game(Done + "iPartsNo1=2 clearFlg=1 iNowSection=1 iTotalTapValue=7");
		p.Run("tap Item1");
		// The remaining count would be 8 − 9 = −1, and the label shows 0 instead.
		Assert.Equal("0", Text("TotalCounter/Number"));
		Assert.Equal("+2", Text("AddMobNo"));
	}

	[Fact]
	public void ItemTapValueIsKeptBelowItsEnduranceWhenTheItemsAreRebuilt()
	{
		// Loading the game alone rebuilds the items.
		Game(Done + "iPartsNo1=2 iNowSection=1 iItem1_2TapValue=30 iItem1_3TapValue=5");
		// The saved 30 drops to 7, one under the endurance of 8 shown by the gauge at 7/8 = 0.875.
		// The 5 below it stays as saved.
		Assert.Equal(7, Pref("iItem1_2TapValue"));
		Assert.Equal(0.875f, Fill("Guage2/Guage"));
		Assert.Equal(5, Pref("iItem1_3TapValue"));
	}

	[Fact]
	public void IdleDollGlancesBeforeTheSkinAndBlinksWithItsPersonalityAfter()
	{
		var p = Game(Done + "iPartsNo1=2 iNowSection=1");
		Assert.Contains("anim=CharaStand@Body", p.Run("show CharaStand"));
		bool moved = false;
		// Sixty waits of 0.1 s give 6 s of idle. The eyes must move at least once, while
		// face_mabuta3 stays the whole time.
		for (int i = 0; i < 60; i++)
		{
			p.Run("wait 0.1");
			moved |= Play.Find("FaceGroup/Eyes").transform.localPosition != Vector3.zero;
			Assert.Equal("face_mabuta3", Sprite("FaceGroup/Mabuta"));
		}
		Assert.True(moved);

		p = Game(Dressed + "iNowSection=4 iPersonality=3");
		Random.InitState(5);
		var seen = new HashSet<string>();
		// 300 waits of 0.1 s give 30 s. Both face_mabuta1 and face_mabuta1_3 must appear, and
		// every sprite seen begins with face_mabuta1.
		for (int i = 0; i < 300; i++)
		{
			p.Run("wait 0.1");
			seen.Add(Sprite("FaceGroup/Mabuta"));
		}
		Assert.Contains("face_mabuta1", seen);
		Assert.Contains("face_mabuta1_3", seen);
		Assert.DoesNotContain(seen, s => !s.StartsWith("face_mabuta1"));
	}
}
