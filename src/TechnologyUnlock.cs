/*
 * Base unlock condition that always passes unless a subclass overrides CheckUnlock.
 */
using UnityEngine;

public class TechnologyUnlock : ScriptableObject {
	public TechnologyUnlock()
	{
	}

	public virtual bool CheckUnlock(){
		return true;
	}
}
