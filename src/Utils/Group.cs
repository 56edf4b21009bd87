/*
 * Serializable holder pairing a list of GameObjects with two flags, an animation trigger name and
 * a function name.
 */
using System;
using System.Collections.Generic;

namespace Utils
{
	[Serializable]
	public class Group {
		public 	 List<UnityEngine.GameObject> 	objects;
		public 	 bool 					active;
		public 	 bool 					desactive;
		public 	 string					animTrigger;
		public 	 string					functionName;
	}
}
