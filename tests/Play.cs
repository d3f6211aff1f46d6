// Test helper: a player on a clean engine with its own prefs folder, as a new user starts the game.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Play
{
	public readonly string DataDir;
	public Player Player;

	public Play(string dataDir = null, string screen = Player.DefaultScreen)
	{
		DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "doll-test-" + Guid.NewGuid().ToString("N"));
		Scenes.DebugFlg = false;
		Player = new Player(DataDir, screen);
	}

	/// <summary>Runs player commands, one a line; returns what they printed besides the log.</summary>
	public string Run(params string[] lines)
	{
		return string.Concat(lines.Select(l => Player.Run(l)));
	}

	/// <summary>A player whose prefs hold the opening seen and "key=value" pairs, saved before the program
	/// starts again: int arrays as "a,b,c", keys named sXxx as text (the game's own naming), others ints.</summary>
	public static Play Saved(string prefs)
	{
		var p = new Play();
		PlayerPrefs.SetInt("iOPShowFlg", 1);
		foreach (string kv in prefs.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string key = kv.Substring(0, kv.IndexOf('=')), value = kv.Substring(kv.IndexOf('=') + 1);
			if (key.Length > 1 && key[0] == 's' && char.IsUpper(key[1])) PlayerPrefs.SetString(key, value);
			else if (value.Contains(",")) PlayerPrefsX.SetIntArray(key, value.Split(',').Select(int.Parse).ToArray());
			else PlayerPrefs.SetInt(key, int.Parse(value));
		}
		return p.Restart();
	}

	/// <summary>The prefs saved so far, as a fresh start of the program would read them.</summary>
	public Play Restart()
	{
		Player.Run("quit");
		return new Play(DataDir);
	}

	/// <summary>Saved prefs, then from the title into MainScene past its splash; each command finds its target.</summary>
	public static Play Game(string prefs)
	{
		Play p = Saved(prefs);
		Assert.Equal("", p.Run("wait 1", "tap BtnStart", "wait 9"));
		return p;
	}

	public string Log { get { return string.Join("\n", Engine.LogLines); } }
	public static GameObject Find(string path) { return Player.Find(path).FirstOrDefault(); }
	public static T Get<T>(string path) where T : Component { GameObject g = Find(path); return g == null ? null : g.GetComponent<T>(); }
	public static GameManager GM { get { return Get<GameManager>("GameManager"); } }
	public static GameDataMng Data { get { return Get<GameDataMng>("GameManager"); } }
	/// <summary>The hour's background (Bg1 by day, Bg2 in the evening, Bg3 at night) and its music.</summary>
	public static string Bg { get { return Data.sBgName; } }
	public static string Bgm { get { return "BGM" + Bg.Substring(2); } }
	/// <summary>Today as the game keeps its once-a-day dates: year, month, day, eight digits.</summary>
	public static string Today { get { return DateTime.Now.ToString("yyyyMMdd"); } }
	public static bool Shown(string path) { return Find(path) != null; }
	public static string Sprite(string path) { return Get<UISprite>(path).spriteName; }
	public static string Text(string path) { return Get<UILabel>(path).text; }
	/// <summary>The log printed since mark (an earlier Engine.LogLines.Count).</summary>
	public static string Since(int mark) { return string.Join("\n", Engine.LogLines.Skip(mark)); }
}
