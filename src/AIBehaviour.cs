/*
 * Base for AI parts that fetches the Projection and UnitSkin components of the same object on
 * every access, without caching them.
 */
using UnityEngine;

public class AIBehaviour : MonoBehaviour {
	protected Projection projection{
		get{
			return GetComponent<Projection> ();
		}
	}
	protected UnitSkin action{
		get{
			return GetComponent<UnitSkin> ();
		}
	}
}
