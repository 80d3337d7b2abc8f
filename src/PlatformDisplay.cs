/*
 * Keeps its GameObject active only on the listed platforms; an empty list hides it.
 */
using UnityEngine;
using System.Collections.Generic;
public class PlatformDisplay : MonoBehaviour {

	public List<RuntimePlatform> PlatfromList;

	void Start () {
		bool show = false;
		foreach(RuntimePlatform rp in PlatfromList){
			if(Application.platform == rp){
				show = true;
				break;
			}
		}
		gameObject.SetActive (show);
	}
}
