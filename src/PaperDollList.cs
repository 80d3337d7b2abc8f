/*
 * Holds the predefined dolls; Main loads the asset from Resources on every access, and GetDoll
 * indexes its Data list.
 */
using UnityEngine;
using System.Collections.Generic;

public class PaperDollList : ScriptableObject {

	public List<PaperDoll> Data = new List<PaperDoll>();

	public static PaperDoll GetDoll(int id){
		return Main.Data[id];
	}

	public static PaperDollList Main{
		get{
			return Resources.Load<PaperDollList>("PaperDoll/DollList");
		}
	}

}
