using System.IO;
using UnityEngine;

public class DestroyXml : MonoBehaviour
{
	private void OnApplicationQuit()
	{
		// On quit deletes every file in the save folder, a path relative to the working directory.
		DirectoryInfo dir = new DirectoryInfo("Assets/Saves/");
		FileInfo[] info = dir.GetFiles();
		FileInfo[] array = info;
		for (int i = 0; i < array.Length; i++)
		{
			FileInfo f = array[i];
			File.Delete("Assets/Saves/" + f.Name);
		}
	}
}
