// Stand-in for iTween's iTweenPath: a named list of nodes that registers itself so GetPath(name) finds it.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	public static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

	void OnEnable()
	{
		if (string.IsNullOrEmpty(pathName)) return;
		string key = pathName.ToLower();
		iTweenPath known;
		// A path already registered keeps its name, unless its object is gone.
		if (!paths.TryGetValue(key, out known) || known == null) paths[key] = this;
	}

	/// <summary>The nodes of the path registered under requestedName (case ignored), or null.</summary>
	public static Vector3[] GetPath(string requestedName)
	{
		string key = (requestedName ?? "").ToLower();
		iTweenPath p;
		if (paths.TryGetValue(key, out p) && p != null) return p.nodes.ToArray();
		Debug.LogError("iTweenPath: no path named \"" + requestedName + "\" is registered");
		return null;
	}
}
