// Stand-in for iTween's path component: a named list of points.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	/// <summary>The points of the path with that name, moved by offset.</summary>
	public static Vector3[] GetPath(string requestedName, Vector3 offset)
	{
		var path = FindObjectsOfType<iTweenPath>().FirstOrDefault(p => p.pathName == requestedName);
		if (path == null) return null;
		return path.nodes.Select(n => n + offset).ToArray();
	}
}
