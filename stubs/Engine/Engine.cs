// Stand-in for the game engine's player loop: scenes, the frame loop, lifecycle messages, coroutines,
// Invoke, SendMessage, Destroy and Instantiate, kept to the engine rules listed in DESIGN.md.
// Its state is static, as the engine's is; Reset() starts a clean engine (the player and the tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal int resumeFrame;
		internal double resumeTime = -1;
		internal Coroutine waitFor;
	}

	public static class Engine
	{
		/// <summary>
		/// Each Step moves game time forward by exactly this amount, so WaitForSeconds, Invoke and
		/// timed Destroy delays all fall on a 0.05 s grid; Unity instead advances time by the real
		/// length of each frame.
		/// </summary>
		public const float FrameTime = 0.05f;
		internal static readonly object NoArgument = new object();
		internal static bool creatingAsset;

		static bool building;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Tuple<MonoBehaviour, string, double>> invokes = new List<Tuple<MonoBehaviour, string, double>>();
		static readonly List<Tuple<Object, double>> timedDestroys = new List<Tuple<Object, double>>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>(StringComparer.Ordinal);
		static readonly List<Action> afterFrame = new List<Action>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static List<Tuple<FieldInfo, object>> staticSnapshot;
		static string pendingLevel;

		public static readonly List<string> LogLines = new List<string>();
		public static bool Echo;
		public static string SceneName { get; private set; }
		public static string DataPath { get; private set; }
		public static int FrameCount { get; private set; }
		internal static double Now;
		internal static readonly List<string> GuiLabels = new List<string>();
		internal static bool InGUI;

		/// <summary>Starts a clean engine: no objects, no saved prefs loaded, time 0, the game's statics
		/// back to their first values. Prefs and caches live under dataPath.</summary>
		public static void Reset(string dataPath)
		{
			foreach (GameObject go in objects.ToList()) MarkDestroyed(go);
			objects.Clear(); coroutines.Clear(); invokes.Clear(); timedDestroys.Clear(); destroyQueue.Clear();
			afterFrame.Clear(); LogLines.Clear(); GuiLabels.Clear();
			pendingLevel = null; SceneName = null; building = false; creatingAsset = false;
			FrameCount = 0; Now = 0;
			DataPath = Path.GetFullPath(dataPath);
			Directory.CreateDirectory(DataPath);
			PlayerPrefs.Reload();
			Resources.ClearCache();
			Input.gyro = new Gyroscope();
			// Every reset sets the platform to Android, whatever machine runs the program; Unity
			// reports the platform the game is actually running on.
			Application.platform = RuntimePlatform.Android;
			RestoreStatics();
		}

		// The game's static fields (singletons, button flags, path tables) go back to the values they
		// had before the first run, as a fresh start of the program would give them.
		static void RestoreStatics()
		{
			if (staticSnapshot == null)
			{
				staticSnapshot = new List<Tuple<FieldInfo, object>>();
				foreach (Type t in typeof(Engine).Assembly.GetTypes())
				{
					if (t.Namespace == "UnityEngine" || t.IsGenericTypeDefinition || t.FullName.StartsWith("<")) continue;
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsLiteral && !f.IsInitOnly && !f.Name.Contains("<"))
							staticSnapshot.Add(Tuple.Create(f, f.GetValue(null)));
				}
				return;
			}
			foreach (var s in staticSnapshot)
			{
				if (s.Item2 is IList list) list.Clear();
				else if (s.Item2 is IDictionary dict) dict.Clear();
				s.Item1.SetValue(null, s.Item2);
			}
		}

		public static void RegisterScene(string name, Action builder) { builders[name] = builder; }

		/// <summary>Runs an action at the end of the next frame, if the scene is still the current one.</summary>
		public static void AfterFrame(Action action)
		{
			string scene = SceneName;
			afterFrame.Add(() => { if (SceneName == scene) action(); });
		}

		public static bool LevelPending { get { return pendingLevel != null; } }

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static List<GameObject> SceneObjects() { return objects; }
		public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed); } }

		public static void Log(string line)
		{
			LogLines.Add(line);
			if (Echo) Console.WriteLine(line);
		}

		// ---------------------------------------------------------------- scenes and frames
		internal static void RequestLoad(string name) { pendingLevel = name; }

		public static void LoadScene(string name)
		{
			pendingLevel = null;
			foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToList()) DestroyNow(go);
			FlushDestroys();
			SceneName = name;
			Log("[scene] " + name);
			int before = objects.Count;
			building = true;
			try
			{
				Action builder;
				if (builders.TryGetValue(name, out builder)) builder();
			}
			finally { building = false; }
			foreach (GameObject go in objects.Skip(before).ToList()) AwakenObject(go);
		}

		/// <summary>One frame of game time: Start, Update, coroutines, Invoke, OnGUI, then the frame's
		/// destroys and a requested scene load.</summary>
		public static void Step()
		{
			FrameCount++;
			Now = FrameCount * (double)FrameTime;

			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in LiveBehaviours())
				{
					if (mb.started || !mb.awoken || !mb.enabledFlag || !Runs(mb)) continue;
					mb.started = true;
					any = true;
					object r = Call(mb, "Start");
					if (r is IEnumerator ie) StartCoroutine(mb, ie, null);
				}
				if (!any) break;
			}
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (mb.started && mb.enabledFlag && Runs(mb)) Call(mb, "Update");

			RunCoroutines();
			RunInvokes();

			GuiLabels.Clear();
			InGUI = true;
			// OnGUI is called once per Step with no event phases, whereas Unity calls it several
			// times a frame, once for each GUI event such as Layout and Repaint.
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (mb.started && mb.enabledFlag && Runs(mb)) Call(mb, "OnGUI");
			InGUI = false;

			foreach (var d in timedDestroys.Where(d => d.Item2 <= Now + 1e-6).ToList())
			{
				timedDestroys.Remove(d);
				destroyQueue.Add(d.Item1);
			}
			FlushDestroys();

			if (afterFrame.Count > 0)
			{
				var actions = afterFrame.ToList();
				afterFrame.Clear();
				foreach (Action a in actions) Guard(a);
			}
			if (pendingLevel != null) LoadScene(pendingLevel);
		}

		/// <summary>The app's end: OnApplicationQuit to every object, then every object destroyed.</summary>
		public static void Quit()
		{
			foreach (GameObject go in Objects.ToList())
				foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) Call(mb, "OnApplicationQuit");
			foreach (GameObject go in Objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
		}

		public static void Wait(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-6);
			for (int i = 0; i < frames; i++) Step();
		}

		static bool Runs(Component c)
		{
			GameObject go = c.gameObjectRef;
			if (c.destroyed || !go.activeInHierarchy) return false;
			return pendingLevel == null || go.transform.root.gameObject.keepOnLoad;
		}

		static List<MonoBehaviour> LiveBehaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
				if (!go.destroyed)
					foreach (Component c in go.components)
						if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
			return list;
		}

		// ---------------------------------------------------------------- messages
		internal static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			string key = type.FullName + ":" + name + ":" + paramCount;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && (paramCount < 0 || m.GetParameters().Length == paramCount));
				if (found != null) break;
			}
			methodCache[key] = found;
			return found;
		}

		/// <summary>Calls a lifecycle message with no arguments; an exception is logged and the frame goes on.</summary>
		internal static object Call(Component c, string message)
		{
			MethodInfo m = FindMethod(c.GetType(), message, 0);
			if (m == null) return null;
			try { return m.Invoke(c, null); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			return null;
		}

		internal static void LogException(Exception e)
		{
			Log("[exception] " + e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
		}

		static void Guard(Action a)
		{
			try { a(); } catch (Exception e) { LogException(e); }
		}

		static MethodInfo MessageMethod(Type type, string name, bool hasArg)
		{
			if (hasArg) return FindMethod(type, name, 1) ?? FindMethod(type, name, 0) ?? FindMethod(type, name, -1);
			MethodInfo m = FindMethod(type, name, 0);
			if (m != null) return m;
			m = FindMethod(type, name, -1);
			return m;
		}

		static object[] Arguments(MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 0) return new object[0];
			var args = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
			{
				if (i == 0 && value != NoArgument) args[i] = Convert(value, ps[i].ParameterType);
				else if (ps[i].HasDefaultValue) args[i] = ps[i].DefaultValue;
				else throw new ArgumentException("Calling function " + m.Name + " with no parameters but the function requires " + ps.Length + ".");
			}
			return args;
		}

		/// <summary>
		/// String message arguments are parsed into the parameter's type. For example, "a,b"
		/// becomes a two-element string[], and enum names and booleans are parsed. Other types go
		/// through ChangeType with invariant culture. Unity's SendMessage passes the value as it is
		/// and does no such parsing.
		/// </summary>
		internal static object Convert(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (value is string s)
			{
				if (type == typeof(string[])) return s.Split(',');
				if (type.IsEnum) return Enum.Parse(type, s);
				if (type == typeof(bool)) return bool.Parse(s);
				return System.Convert.ChangeType(s, type, System.Globalization.CultureInfo.InvariantCulture);
			}
			return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
		{
			bool found = false;
			if (!go.destroyed && go.activeInHierarchy)
			{
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
				{
					if (mb.destroyed) continue;
					MethodInfo m = MessageMethod(mb.GetType(), name, value != NoArgument);
					if (m == null) continue;
					found = true;
					try
					{
						object r = m.Invoke(mb, Arguments(m, value));
						if (r is IEnumerator ie) StartCoroutine(mb, ie, name);
					}
					catch (TargetInvocationException e) { LogException(e.InnerException); }
					catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidCastException)
					{
						Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": " + e.Message);
					}
				}
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver! (" + go.name + ")");
		}

		// ---------------------------------------------------------------- coroutines and Invoke
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (mb.destroyed || !mb.gameObjectRef.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = mb, routine = routine, methodName = name };
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static Coroutine StartCoroutineByName(MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = MessageMethod(mb.GetType(), name, value != NoArgument);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			IEnumerator routine;
			try { routine = (IEnumerator)m.Invoke(mb, Arguments(m, value)); }
			catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
			return StartCoroutine(mb, routine, name);
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { LogException(e); c.done = true; return; }
			if (c.done) return;
			if (!more) { c.done = true; return; }
			object y = c.routine.Current;
			c.resumeFrame = FrameCount + 1;
			c.resumeTime = -1;
			c.waitFor = null;
			// Only WaitForSeconds, a Coroutine or a nested IEnumerator holds the routine back. Any
			// other yielded value, such as WaitForEndOfFrame or a WWW, resumes it on the next
			// frame, whereas Unity waits for the end of the frame or for the finished download.
			if (y is WaitForSeconds w) c.resumeTime = Now + w.seconds;
			else if (y is Coroutine inner) c.waitFor = inner;
			else if (y is IEnumerator nested) c.waitFor = StartCoroutine(c.owner, nested, null);
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done) continue;
				if (c.owner.destroyed) { c.done = true; continue; }
				bool ready;
				if (c.waitFor != null) ready = c.waitFor.done;
				else if (c.resumeTime >= 0) ready = Now + 1e-6 >= c.resumeTime;
				else ready = FrameCount >= c.resumeFrame;
				if (ready) Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == (object)mb && which(c)) c.done = true;
		}

		internal static void AddInvoke(MonoBehaviour mb, string name, float t)
		{
			invokes.Add(Tuple.Create(mb, name, Now + t));
		}
		internal static bool IsInvoking(MonoBehaviour mb, string name)
		{
			return invokes.Any(i => i.Item1 == (object)mb && (name == null || i.Item2 == name));
		}
		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			invokes.RemoveAll(i => i.Item1 == (object)mb && (name == null || i.Item2 == name));
		}

		static void RunInvokes()
		{
			foreach (var i in invokes.Where(i => i.Item3 <= Now + 1e-6).OrderBy(i => i.Item3).ToList())
			{
				if (!invokes.Remove(i)) continue;
				MonoBehaviour mb = i.Item1;
				if (mb.destroyed) continue;
				MethodInfo m = FindMethod(mb.GetType(), i.Item2, 0);
				if (m == null) { Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + i.Item2 + " couldn't be called."); continue; }
				try { m.Invoke(mb, null); }
				catch (TargetInvocationException e) { LogException(e.InnerException); }
			}
		}

		// ---------------------------------------------------------------- components and activation
		internal static Component CreateComponent(GameObject go, Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectRef = go;
			go.components.Add(c);
			return c;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type r in req.Types)
					if (r != null && go.GetComponent(r) == null) AddComponent(go, r);
			Component c = CreateComponent(go, type);
			Serialization.InitDefaults(c);
			if (!go.isAsset && !building && go.activeInHierarchy) Awaken(c);
			return c;
		}

		static void Awaken(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			Call(c, "Awake");
			if (c is Behaviour b && b.enabledFlag && !c.destroyed && c.gameObjectRef.activeInHierarchy) Call(c, "OnEnable");
		}

		static void AwakenObject(GameObject go)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToList())
			{
				if (!go.activeInHierarchy) return;
				Awaken(c);
			}
		}

		static IEnumerable<GameObject> ActiveBranch(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToList())
				if (child.gameObjectRef.activeFlag && !child.destroyed)
					foreach (GameObject g in ActiveBranch(child.gameObjectRef)) yield return g;
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (go.isAsset || building) return;
			foreach (GameObject g in ActiveBranch(go).ToList())
			{
				foreach (Component c in g.components.ToList())
				{
					if (active)
					{
						if (!c.awoken) Awaken(c);
						else if (c is Behaviour b && b.enabledFlag) Call(c, "OnEnable");
					}
					else if (c.awoken)
					{
						if (c is Behaviour b && b.enabledFlag) Call(c, "OnDisable");
						if (c is MonoBehaviour mb) StopCoroutines(mb, x => true);
					}
				}
			}
		}

		// ---------------------------------------------------------------- destroy and instantiate
		internal static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			GameObject owner = obj as GameObject ?? (obj as Component)?.gameObjectRef;
			// Destroying an object that belongs to a prefab asset is silently ignored; Unity logs
			// an error refusing to destroy assets.
			if (owner != null && owner.isAsset) return;
			if (t > 0f) timedDestroys.Add(Tuple.Create(obj, Now + t));
			else if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		static void FlushDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				var list = destroyQueue.ToList();
				destroyQueue.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToList())
				foreach (GameObject g in Tree(child.gameObjectRef)) yield return g;
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				var tree = Tree(go).ToList();
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToList())
						if (c.awoken && !c.destroyed)
						{
							if (c is Behaviour b && b.enabledFlag && g.activeInHierarchy) Call(c, "OnDisable");
							Call(c, "OnDestroy");
						}
				Transform parent = go.transform.parentRef;
				if (parent != null) parent.children.Remove(go.transform);
				foreach (GameObject g in tree) MarkDestroyed(g);
			}
			else if (o is Component comp && !(o is Transform))
			{
				// A component destroyed on its own gets OnDestroy but never OnDisable here, while
				// Unity sends OnDisable first when the component is enabled. A Transform is
				// skipped without the error Unity logs for it.
				if (comp.awoken) Call(comp, "OnDestroy");
				comp.destroyed = true;
				comp.gameObjectRef.components.Remove(comp);
				if (comp is MonoBehaviour mb) { StopCoroutines(mb, x => true); CancelInvoke(mb, null); }
			}
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			objects.Remove(g);
			foreach (Component c in g.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour mb) { StopCoroutines(mb, x => true); CancelInvoke(mb, null); }
			}
		}

		internal static Object Instantiate(Object original)
		{
			if (ReferenceEquals(original, null) || original.destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? ((Component)original).gameObjectRef;
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(src, map);
			clone.name = src.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component sc) Serialization.CopySerialized(sc, (Component)pair.Value, map);
			if (!building)
				foreach (GameObject g in ActiveBranch(clone).ToList()) AwakenObject(g);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeFlag = src.activeFlag };
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed) map[c] = CreateComponent(go, c.GetType());
			foreach (Transform child in src.transform.children)
			{
				GameObject cg = CloneTree(child.gameObjectRef, map);
				cg.transform.parentRef = go.transform;
				go.transform.children.Add(cg.transform);
			}
			return go;
		}

		/// <summary>Builds a prefab asset: objects made inside are kept out of the scene and never awake.</summary>
		internal static T AsAsset<T>(Func<T> make)
		{
			bool was = creatingAsset;
			creatingAsset = true;
			try { return make(); }
			finally { creatingAsset = was; }
		}

		// ---------------------------------------------------------------- paths (Find and the player)
		/// <summary>True when the object's path ends with the given "a/b" path; segments match a name
		/// with or without "(Clone)". rooted: the path must start at a root.</summary>
		public static bool PathMatches(GameObject go, string path, bool rooted)
		{
			string[] parts = path.Trim('/').Split('/');
			Transform t = go.transform;
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (t == null) return false;
				string n = t.gameObjectRef.name;
				// A segment also matches the name with "(Clone)" appended, so "Panel/TapEffect"
				// finds "Panel/TapEffect(Clone)"; Unity's Find compares names exactly.
				if (n != parts[i] && n != parts[i] + "(Clone)") return false;
				t = t.parentRef;
			}
			return !(rooted || path.StartsWith("/")) || t == null;
		}

		public static string PathOf(GameObject go)
		{
			string p = go.name;
			for (Transform t = go.transform.parentRef; t != null; t = t.parentRef) p = t.gameObjectRef.name + "/" + p;
			return p;
		}
	}
}
