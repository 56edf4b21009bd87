/*
 * Extension helpers that walk a GameObject's transform hierarchy depth-first: one writes a sorting
 * layer name to every renderer it finds, two return the first sorting layer ID or name met, and
 * one trims a clone suffix from a name.
 */
using UnityEngine;

public static class GameObjectExtensions {
	
	public static void SetLayerRecursive(this GameObject go, string sortingLayerName)
	{
		Renderer rend = null;
		if ((rend = go.renderer) != null) {
			rend.sortingLayerName = sortingLayerName;
		}

		foreach (Transform child in go.transform)
		{ 
			SetLayerRecursive(child.gameObject,sortingLayerName); 
		}
	}

	/// <summary>
	/// An object with its own renderer returns that ID without looking at children; otherwise the
	/// first child subtree giving something other than -1 wins, and -1 means no renderer was found
	/// anywhere.
	/// </summary>
	public static int GetSortingLayerIDRecursive(this GameObject obj)
	{
		Renderer rend = null;
		if ((rend = obj.renderer) != null) {
			return rend.sortingLayerID;
		} else {
			foreach (Transform child in obj.transform) { 
				int i = 0;
				if((i = GetSortingLayerIDRecursive(child.gameObject)) != -1)
				{
					return i;
				}
			}
		}

		return -1;
	}
	
	public static string GetSortingLayerRecursive(this GameObject obj)
	{
		Renderer rend = null;
		if ((rend = obj.renderer) != null) {
			return rend.sortingLayerName;
		} else {
			foreach (Transform child in obj.transform) { 
				string s = string.Empty;
				
				// An empty string from a subtree means it had no renderer, so the search moves on
				// to the next child.
				if((s = GetSortingLayerRecursive(child.gameObject)) != string.Empty)
				{
					return s;
				}
			}
		}

		return string.Empty;
	}

	/// <summary>
	/// Cuts at the first '(' anywhere in the name, so "Tree (2)(Clone)" becomes "Tree " with its
	/// trailing space; names without "(Clone)" come back unchanged.
	/// </summary>
	public static string GetGameObjectName(this GameObject g) {
		if (g.name.Contains ("(Clone)")) {
			return g.name.Substring(0,g.name.IndexOf('('));
		}
		else{
			return g.name;
		}
	}

}
