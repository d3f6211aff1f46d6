// The console player: stands in for the engine's player. It loads scene Load, runs frames, and turns
// typed commands into what a player (or a designer, an animation event, a native plugin) does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public class Player
{
	public const string Help =
		"commands: tap PATH | wait SECONDS | show [PATH] | send PATH METHOD [ARG] | spawn PREFAB [PARENT] | tilt X Y Z | quit";

	/// <summary>The device's screen, "WxH" pixels, unless one is given.</summary>
	public const string DefaultScreen = "640x960";

	/// <summary>Starts a clean engine with prefs and caches under dataDir and a screen of "WxH" pixels, and loads scene Load.</summary>
	public Player(string dataDir, string screen = DefaultScreen)
	{
		string[] size = screen.Split('x');
		Engine.Reset(dataDir);
		Screen.SetResolution(int.Parse(size[0]), int.Parse(size[1]), true);
		Scenes.Register();
		Engine.LoadScene("Load");
	}

	public bool Quit { get; private set; }

	/// <summary>Runs one command line; returns what it prints besides the log.</summary>
	public string Run(string line)
	{
		string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return "";
		try
		{
			switch (a[0])
			{
				case "tap": return Tap(Arg(a, 1));
				case "wait": Engine.Wait(float.Parse(Arg(a, 1), CultureInfo.InvariantCulture)); return "";
				case "show": return Show(a.Length > 1 ? a[1] : null);
				case "send": return Send(Arg(a, 1), Arg(a, 2), a.Length > 3 ? string.Join(" ", a.Skip(3)) : null);
				case "spawn": return Spawn(Arg(a, 1), a.Length > 2 ? a[2] : null);
				case "tilt":
					Input.gyro.gravity = new Vector3(F(Arg(a, 1)), F(Arg(a, 2)), F(Arg(a, 3)));
					Engine.Step();
					return "";
				case "quit":
					Engine.Quit();
					PlayerPrefs.Save();
					Quit = true;
					return "";
				default: return Help;
			}
		}
		catch (ArgumentException e) { return e.Message; }
		catch (FormatException e) { return e.Message; }
	}

	static string Arg(string[] a, int i)
	{
		if (a.Length <= i) throw new ArgumentException(Help);
		return a[i];
	}
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Active objects whose path ends with the given path, in scene order.</summary>
	public static List<GameObject> Find(string path)
	{
		return Engine.Objects.Where(g => g.activeInHierarchy && Engine.PathMatches(g, path, false)).ToList();
	}

	string Tap(string path)
	{
		GameObject target = Find(path).FirstOrDefault(g => g.GetComponents<Collider>().Any(c => c.enabled));
		if (target == null) return "nothing to tap at " + path;
		GameObject cover = Cover(target);
		if (cover != null) return path + " is covered by " + Engine.PathOf(cover);
		target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		Engine.Step();
		return "";
	}

	/// <summary>An active collider of higher widget depth whose box holds target's position: the kit's topmost hit takes the finger.</summary>
	static GameObject Cover(GameObject target)
	{
		Vector3 at = target.transform.position;
		int depth = Depth(target);
		return Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && Depth(g) > depth
			&& g.GetComponents<BoxCollider>().Any(c => c.enabled && Holds(c, at)));
	}

	static int Depth(GameObject go)
	{
		UIWidget w = go.GetComponent<UIWidget>();
		return w == null ? 0 : w.depth;
	}

	static bool Holds(BoxCollider c, Vector3 world)
	{
		Vector3 p = c.transform.InverseTransformPoint(world);
		return Math.Abs(p.x - c.center.x) * 2 < c.size.x && Math.Abs(p.y - c.center.y) * 2 < c.size.y;
	}

	string Send(string path, string method, string arg)
	{
		GameObject target = Find(path).FirstOrDefault();
		if (target == null) return "no active object at " + path;
		if (arg == null) target.SendMessage(method);
		else target.SendMessage(method, arg);
		Engine.Step();
		return "";
	}

	string Spawn(string prefab, string parentPath)
	{
		UnityEngine.Object asset = Resources.Load(prefab);
		if (!(asset is GameObject)) return "no prefab " + prefab;
		var go = (GameObject)UnityEngine.Object.Instantiate(asset);
		if (parentPath != null)
		{
			GameObject parent = Find(parentPath).FirstOrDefault();
			if (parent == null) return "no active object at " + parentPath;
			go.transform.parent = parent.transform;
		}
		Engine.Step();
		return "spawned " + Engine.PathOf(go);
	}

	/// <summary>Active objects (under path, if given) with what they show, tappable ones marked, then GUI labels.</summary>
	public static string Show(string path)
	{
		var sb = new StringBuilder();
		IEnumerable<GameObject> tops = path == null
			? Engine.Objects.Where(g => g.transform.parent == null)
			: Find(path);
		foreach (GameObject top in tops) Describe(top, 0, sb);
		foreach (string label in Engine.GuiLabels) sb.Append("[gui] ").Append(label.Replace("\n", " | ")).Append('\n');
		return sb.ToString();
	}

	static void Describe(GameObject go, int depth, StringBuilder sb)
	{
		if (!go.activeInHierarchy) return;
		sb.Append(' ', depth * 2).Append(go.name);
		if (go.GetComponents<Collider>().Any(c => c.enabled) && Cover(go) == null) sb.Append(" [tap]");
		Vector3 p = go.transform.localPosition, r = go.transform.localEulerAngles;
		string pos = Nums(p.x, p.y, p.z), rot = Nums(r.x, r.y, r.z);
		if (pos != "0,0,0") sb.Append(" pos=").Append(pos);
		if (rot != "0,0,0") sb.Append(" rot=").Append(rot);
		Camera cam = go.GetComponent<Camera>();
		if (cam != null) sb.Append(" rect=").Append(Nums(cam.rect.x, cam.rect.y, cam.rect.width, cam.rect.height));
		foreach (IDescribable d in go.GetComponents<IDescribable>())
		{
			string s = d.Describe();
			if (!string.IsNullOrEmpty(s)) sb.Append(' ').Append(s);
		}
		sb.Append('\n');
		foreach (Transform child in go.transform) Describe(child.gameObject, depth + 1, sb);
	}

	/// <summary>Numbers as the prefab files write them: invariant culture, at most 2 decimals, comma-joined.</summary>
	static string Nums(params float[] values)
	{
		return string.Join(",", values.Select(v => ((float)Math.Round(v, 2) + 0f).ToString("0.##", CultureInfo.InvariantCulture)));
	}

	public static int Main(string[] args)
	{
		string data = Environment.GetEnvironmentVariable("GAME_DATA") ?? "playerdata";
		string screen = Environment.GetEnvironmentVariable("SCREEN") ?? DefaultScreen;
		for (int i = 0; i < args.Length - 1; i++)
		{
			if (args[i] == "--data") data = args[i + 1];
			if (args[i] == "--screen") screen = args[i + 1];
			if (args[i] == "--ads-url") Scenes.AdsUrl = args[i + 1];
		}
		if (args.Contains("--debug")) Scenes.DebugFlg = true;
		Engine.Echo = true;
		Console.WriteLine(Help);
		var player = new Player(data, screen);
		string line;
		while (!player.Quit && (line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected) Console.WriteLine("> " + line);
			string output = player.Run(line);
			if (output.Length > 0) Console.Write(output.EndsWith("\n") ? output : output + "\n");
		}
		if (!player.Quit) player.Run("quit");
		return 0;
	}
}
