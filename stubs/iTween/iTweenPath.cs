// Small working replacement of iTween's path component, so the game's scripts run outside Unity: a
// named list of nodes in the scene.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	/// <summary>The nodes of the active path of that name, or null.</summary>
	public static Vector3[] GetPath(string requestedName)
	{
		foreach (iTweenPath path in FindObjectsOfType<iTweenPath>())
			if (path.pathName == requestedName)
				return path.nodes.ToArray();
		return null;
	}
}
