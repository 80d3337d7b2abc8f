/*
 * Base for objects that remove themselves: pooled ones go back to their pool, others are
 * destroyed.
 */
using UnityEngine;

public class OPObject : MonoBehaviour {

	protected void Kill(){
		ObjectPoolRecovery opr = GetComponent<ObjectPoolRecovery> ();
		if(opr != null){
			opr.Kill();
		}
		else{
			GameObject.Destroy(gameObject);
		}
	}

}
