/*
 * While enabled, clones every DevelopersAI under NpcLayer, inactive ones included, one per frame,
 * activating each clone beside its source and recording it; disabling stops the cloning, destroys
 * all recorded clones and unloads assets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DevelopersManager : MonoBehaviour {
	public GameObject NpcLayer;
	GameObject layer;
	void OnEnable(){
		StartCoroutine (DisplayNpc ());
	}

	List<GameObject> npsLs = new List<GameObject> ();
	IEnumerator DisplayNpc(){
		foreach (var i in NpcLayer.GetComponentsInChildren<DevelopersAI> (true)) {
			var npc = (GameObject)Instantiate( i.gameObject, i.transform.position, i.transform.rotation);
			npsLs.Add (npc);
			npc.SetActive (true);
			npc.transform.SetParent (i.transform.parent);
			yield return 0;
		}
	}

	void OnDisable(){
		StopAllCoroutines ();
		foreach (var i in npsLs) {
			DestroyImmediate (i);
		}
		npsLs.Clear();

		AssetUnloadManager.UnloadAll ();
	}
}
