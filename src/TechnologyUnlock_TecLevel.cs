/*
 * Unlock condition that passes once technology 502's level reaches Lv.
 */
using UnityEngine;

public class TechnologyUnlock_TecLevel : TechnologyUnlock {
	public int Lv;
	public TechnologyUnlock_TecLevel()
	{
	}

	public override bool CheckUnlock(){
		return Technology.Build_Technolygy_Level >= Lv;
	}
}
