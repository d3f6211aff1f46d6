// Stand-in for the game engine's services: time, log, saved prefs, application, screen, device input,
// built-in components (collider, camera, animation, audio), immediate-mode GUI and attributes.
// Nothing is drawn or heard: what would be is logged, and kept for the player's `show`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	/// <summary>A component that tells the player's `show` what it holds (sprite, text, alpha...).</summary>
	public interface IDescribable { string Describe(); }

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class AsyncOperation : YieldInstruction { public bool isDone { get { return true; } } }

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type[] Types;
		public RequireComponent(Type type) { Types = new[] { type }; }
		public RequireComponent(Type type, Type type2) { Types = new[] { type, type2 }; }
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.Now; } }
		public static float deltaTime { get { return Engine.FrameTime; } }
		/// <summary>
		/// Gives the same value as Time.time in this stub, while Unity's counts real seconds since
		/// startup, apart from game time.
		/// </summary>
		public static float realtimeSinceStartup { get { return (float)Engine.Now; } }
		public static int frameCount { get { return Engine.FrameCount; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Engine.Log("[warning] " + message); }
		public static void LogError(object message) { Engine.Log("[error] " + message); }
		public static void LogException(Exception e) { Engine.LogException(e); }
	}

	/// <summary>Saved prefs, kept in prefs.txt under Application.persistentDataPath; Save writes the file.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string FilePath { get { return Path.Combine(Engine.DataPath, "prefs.txt"); } }

		internal static void Reload()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), v = Unescape(p[2]);
				if (p[0] == "i") values[key] = int.Parse(v, CultureInfo.InvariantCulture);
				else if (p[0] == "f") values[key] = float.Parse(v, CultureInfo.InvariantCulture);
				else values[key] = v;
			}
		}

		public static void Save()
		{
			var sb = new StringBuilder();
			foreach (var kv in values)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c);
				}
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value ?? ""; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }
	}

	public enum RuntimePlatform { Android, IPhonePlayer }

	public static class Application
	{
		/// <summary>The device the game runs on: an Android phone, unless a test makes it an iPhone.</summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get { return Engine.SceneName; } }
		public static string persistentDataPath { get { return Engine.DataPath; } }
		public static string temporaryCachePath
		{
			get { string p = Path.Combine(Engine.DataPath, "cache"); Directory.CreateDirectory(p); return p; }
		}
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		/// <summary>
		/// Only logs the URL, while Unity opens it in the device's browser or handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("[url] open " + url); }

		// A blank 1x1 PNG stands for the screen, which nothing draws here.
		static readonly byte[] BlankPng = System.Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
		/// <summary>
		/// Writes the file at once, while Unity captures the screen after the frame has been
		/// rendered.
		/// </summary>
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(Path.Combine(Engine.DataPath, filename), BlankPng);
			Debug.Log("[screenshot] " + filename);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Both stay 0 until SetResolution is called, unlike Unity, which reports the display's
		/// real size from the start.
		/// </summary>
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	/// <summary>The device's gyroscope: the player's `tilt` sets its gravity.</summary>
	public class Gyroscope
	{
		public Vector3 gravity = new Vector3(0f, -0.7f, -0.7f);
		public Vector3 rotationRateUnbiased = Vector3.zero;
		public bool enabled;
	}
	public static class Input
	{
		public static Gyroscope gyro = new Gyroscope();
	}
	public static class SystemInfo
	{
		/// <summary>
		/// Always true in this stub, whatever the device; Unity reports whether the device has a
		/// gyroscope.
		/// </summary>
		public static bool supportsGyroscope { get { return true; } }
	}

	public class Collider : Component
	{
		[SerializeField] internal bool enabledFlag = true;
		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
	}
	/// <summary>A box in its object's local units; a size of zero covers nothing (see the player's tap).</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.zero;
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
	}

	public class Animation : Behaviour, IDescribable
	{
		internal string playing;
		/// <summary>
		/// Accepts any clip name and returns true, while Unity returns false when the clip cannot
		/// be played.
		/// </summary>
		public bool Play(string clip)
		{
			playing = clip;
			Debug.Log("[anim] " + name + " play " + clip);
			return true;
		}
		public void Stop()
		{
			if (playing != null) Debug.Log("[anim] " + name + " stop " + playing);
			playing = null;
		}
		/// <summary>
		/// Stays true until Stop is called, unlike Unity, where it turns false once a clip that
		/// does not loop has ended.
		/// </summary>
		public bool isPlaying { get { return playing != null; } }
		public string Describe() { return playing == null ? null : "anim=" + playing; }
	}


	public class TextAsset : Object
	{
		public string text { get; internal set; }
		/// <summary>
		/// Re-encodes text as UTF-8, so a file in another encoding gives other bytes than Unity,
		/// which returns the raw file bytes.
		/// </summary>
		public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	/// <summary>Plays nothing: logs what it plays and stops; a clip that does not loop ends after its length.</summary>
	public class AudioSource : Behaviour, IDescribable
	{
		public AudioClip clip;
		/// <summary>
		/// Kept but has no effect here, as nothing is heard.
		/// </summary>
		public float volume = 1f;
		public bool loop;
		double startedAt = -1;

		public void Play()
		{
			startedAt = Engine.Now;
			Debug.Log("[audio] play " + ClipName + (loop ? " (loop)" : ""));
		}
		public void Stop()
		{
			if (isPlaying) Debug.Log("[audio] stop " + ClipName);
			startedAt = -1;
		}
		public bool isPlaying
		{
			get
			{
				if (startedAt < 0 || clip == null || destroyed) return false;
				return loop || Engine.Now - startedAt < clip.length;
			}
		}
		string ClipName { get { return clip == null ? "(no clip)" : clip.name; } }
		public string Describe() { return isPlaying ? "playing " + clip.name : null; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static Dictionary<string, string> index;

		/// <summary>The Resources folder: beside the program, or where GAME_RESOURCES points.</summary>
		public static string Root
		{
			get
			{
				string env = Environment.GetEnvironmentVariable("GAME_RESOURCES");
				return !string.IsNullOrEmpty(env) ? env : Path.Combine(AppContext.BaseDirectory, "Resources");
			}
		}

		internal static void ClearCache() { loaded.Clear(); index = null; }

		// Paths are looked up ignoring case, as the scripts spell some of them differently.
		static string Find(string path)
		{
			if (index == null)
			{
				index = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				if (Directory.Exists(Root))
					foreach (string f in Directory.GetFiles(Root, "*", SearchOption.AllDirectories))
					{
						string rel = Path.GetRelativePath(Root, f).Replace('\\', '/');
						string key = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
						if (!index.ContainsKey(key)) index[key] = f;
					}
			}
			string file;
			return index.TryGetValue(path.Trim('/'), out file) ? file : null;
		}

		public static Object Load(string path)
		{
			Object o;
			if (loaded.TryGetValue(path.ToLowerInvariant(), out o)) return o;
			string file = Find(path);
			if (file == null) return null;
			string ext = Path.GetExtension(file).ToLowerInvariant();
			if (ext == ".prefab") o = PrefabLoader.Load(file);
			else if (ext == ".wav") o = new AudioClip { name = Path.GetFileNameWithoutExtension(file), length = WavLength(file) };
			else o = new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
			loaded[path.ToLowerInvariant()] = o;
			return o;
		}
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
		/// <summary>
		/// Returns an operation that is already done and unloads nothing, while Unity frees unused
		/// assets.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		public static void UnloadAsset(Object asset) { }

		static float WavLength(string file)
		{
			byte[] b = File.ReadAllBytes(file);
			int channels = BitConverter.ToInt16(b, 22), rate = BitConverter.ToInt32(b, 24), bits = BitConverter.ToInt16(b, 34);
			int pos = 12;
			while (pos + 8 <= b.Length)
			{
				string id = Encoding.ASCII.GetString(b, pos, 4);
				int size = BitConverter.ToInt32(b, pos + 4);
				if (id == "data") return (float)size / (rate * channels * (bits / 8));
				pos += 8 + size + (size & 1);
			}
			return 0f;
		}
	}

	/// <summary>Fetches http(s) and file:// URLs for real, in the background; isDone tells when.</summary>
	public class WWW
	{
		readonly System.Threading.Tasks.Task<byte[]> task;
		static readonly System.Net.Http.HttpClient http = new System.Net.Http.HttpClient();
		public string url { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			var uri = new Uri(url);
			if (uri.IsFile) task = System.Threading.Tasks.Task.FromResult(File.Exists(uri.LocalPath) ? File.ReadAllBytes(uri.LocalPath) : null);
			else task = http.GetByteArrayAsync(uri);
			if (uri.IsFile && task.Result == null) fileError = "Couldn't open file " + uri.LocalPath;
		}
		readonly string fileError;

		/// <summary>Whether the fetch has ended; a poll while it runs lets up to one frame (50 ms) of real time pass.</summary>
		public bool isDone
		{
			get
			{
				if (!task.IsCompleted) ((IAsyncResult)task).AsyncWaitHandle.WaitOne(50);
				return task.IsCompleted;
			}
		}
		public string error
		{
			get
			{
				if (fileError != null) return fileError;
				if (!task.IsCompleted) return null;
				return task.IsFaulted ? task.Exception.GetBaseException().Message : null;
			}
		}
		public byte[] bytes { get { return isDone && error == null ? task.Result : new byte[0]; } }
		public string text
		{
			get
			{
				string s = Encoding.UTF8.GetString(bytes);
				return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
			}
		}
	}

	public class Texture2D : Object
	{
		public readonly int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// Both do nothing in this stub, while Unity stores the pixel and uploads the texture.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }
	}

	public class GUIStyleState
	{
		public Color textColor;
		public Texture2D background;
	}
	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}
	/// <summary>Only inside OnGUI, as the engine allows.</summary>
	public static class GUI
	{
		/// <summary>Kept for the player's `show` until the next frame's OnGUI.</summary>
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
		public static void Label(Rect position, string text)
		{
			if (!Engine.InGUI) throw new ArgumentException("You can only call GUI functions from inside OnGUI.");
			Engine.GuiLabels.Add(text);
		}
	}
}
