/*
 * Counts launches in a file under persistentDataPath. Five seconds after Start, it swaps
 * targetDisable for targetEnable on the launches where NeedRate returns true. RestRateMe deletes
 * the file to restart the count.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class RateMe : MonoBehaviour
{
	string realPath;
	string pathRate = "rateMe.txt";
	public GameObject targetEnable;
	public GameObject targetDisable;

	void Start ()
	{
		realPath = Application.persistentDataPath + "/" + pathRate;
		StartCoroutine(Activation(NeedRate()));
	}

	IEnumerator Activation(bool isA)
	{
		yield return new WaitForSeconds (5);
		if (isA) {
			targetEnable.SetActive (true);
			targetDisable.SetActive (false);
		}
	}

	bool NeedRate()
	{
		int myInt = 0;
		if (File.Exists (realPath)) {
			FileStream fileStream = File.Open (realPath, FileMode.Open);
			StreamReader sr = new StreamReader (fileStream);
			string myCompareString = sr.ReadLine ();
			if(myCompareString != null)
			{
				myInt = int.Parse(myCompareString);
			}
			fileStream.Close();
			sr.Close();
		}

		FileStream fs = File.Open (realPath, FileMode.OpenOrCreate);
		StreamWriter sw = new StreamWriter (fs);

		// The stored value cycles from 1 to 6 and then 0, so the count reaches 5 on launch 5 and
		// on every seventh launch after, such as 12 and 19.
		myInt=myInt+1;
		sw.WriteLine ( (myInt % 7).ToString () );

		sw.Close ();
		fs.Close ();

		if(myInt==5)
			return true;

		return false;
	}

	public void RestRateMe()
	{
		if (File.Exists (realPath)) {
			File.Delete (realPath);
		}
	}
}
