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

	public Play(string dataDir = null)
	{
		DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "doll-test-" + Guid.NewGuid().ToString("N"));
		Scenes.DebugFlg = false;
		Player = new Player(DataDir);
	}

	/// <summary>Runs player commands, one a line; returns what they printed besides the log.</summary>
	public string Run(params string[] lines)
	{
		return string.Concat(lines.Select(l => Player.Run(l)));
	}

	/// <summary>The prefs saved so far, as a fresh start of the program would read them.</summary>
	public Play Restart()
	{
		Player.Run("quit");
		return new Play(DataDir);
	}

	public string Log { get { return string.Join("\n", Engine.LogLines); } }
	public static GameObject Find(string path) { return Player.Find(path).FirstOrDefault(); }
	public static T Get<T>(string path) where T : Component { GameObject g = Find(path); return g == null ? null : g.GetComponent<T>(); }
	public static GameManager GM { get { return Get<GameManager>("GameManager"); } }
}
