/*
 * Keeps a home point, which is the start position when SetInitPos is on. It gives the distance to
 * that point, an out-of-range check and a random point along x around it.
 */
using UnityEngine;

public class AIStronghold : AIBehaviour {
	public Vector3 Stronghold;
	public bool SetInitPos = true;
	public float StrongholdRange = 10;
	void Start () {
	if(SetInitPos){
		Stronghold = transform.position;
	}
	}
	public bool CheckOutRange () {
		if(StrongholdDistance<=StrongholdRange){
			return false;
		}
		return true;
	}
	public float StrongholdDistance{
		get{
			return Vector3.Distance(Stronghold,transform.position);
		}
	}
	public Vector3 RandomPosition{
		get{
			float half = StrongholdRange/2;
			// StrongholdRange 10 gives a point up to 5 units to either side of the home point on x
			// only.
			return Stronghold+Vector3.left* Random.Range(-half,half);
		}
	}
}
