/*
 * Returns its GameObject to the sub-pool given by SetParent, which the pool calls when it
 * instantiates.
 */
using UnityEngine;

public class ObjectPoolRecovery : MonoBehaviour {
	ObjectPool.ObjectPoolSub parent;

	public void SetParent(ObjectPool.ObjectPoolSub p){
		parent = p;
	}

	public void Kill(){
		parent.Recovery (gameObject);
	}
}
