// Stand-in for the engine's Android bridge (AndroidJavaClass, AndroidJavaObject): there is no Java VM; calls are logged.
namespace UnityEngine
{
	public class AndroidJavaObject : System.IDisposable
	{
		/// <summary>The Java class, or for an object got from a static field, "Class.field".</summary>
		public string className { get; private set; }

		public AndroidJavaObject(string className) { this.className = className; }

		/// <summary>An AndroidJavaObject named after the field for T = AndroidJavaObject; default(T) otherwise.</summary>
		public T GetStatic<T>(string fieldName)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(className + "." + fieldName);
			return default(T);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log("[android] " + className + "." + methodName + "(" + string.Join(", ", args ?? new object[0]) + ")");
		}

		/// <summary>Releases the Java reference; with no Java VM there is none to release.</summary>
		public void Dispose() { }

		public override string ToString() { return className; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
