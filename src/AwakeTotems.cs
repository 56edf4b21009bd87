/*
 * Base of a cube totem. Each cube's SendMessageOnEnable registers it here (AwakeTotem), and the
 * slots (CubeManager) ask for their cube by name with GetObj.
 */
using UnityEngine;
using System.Collections.Generic;

public class AwakeTotems : MonoBehaviour
{
	private List<GameObject> cubes = new List<GameObject>();

	/// <summary>
	/// Sent on every enable of a cube, so a cube already known is not added twice.
	/// </summary>
	public void AwakeTotem(GameObject cube)
	{
		if (!cubes.Contains(cube))
			cubes.Add(cube);
	}

	/// <summary>
	/// First registered cube whose name holds cubeName ("Cube_Totem_A(Clone)" answers
	/// "Cube_Totem_A"), or null while none has woken up. Destroyed cubes are skipped.
	/// </summary>
	public GameObject GetObj(string cubeName)
	{
		foreach (GameObject cube in cubes)
		{
			if (cube != null && cube.name.Contains(cubeName))
				return cube;
		}
		return null;
	}
}
