/*
 * On quit, deletes every file directly inside Assets/Saves/, a path taken relative to the working
 * directory. Subfolders are left as they are.
 */
using System.IO;
using UnityEngine;

public class DestroyXml : MonoBehaviour
{
	private void OnApplicationQuit()
	{
		DirectoryInfo dir = new DirectoryInfo("Assets/Saves/");
		FileInfo[] info = dir.GetFiles();
		foreach (FileInfo f in info)
		{
			File.Delete("Assets/Saves/" + f.Name);
		}
	}
}
