/*
 * Sets the stage lighting colour to SetLight, then yields one frame.
 */
using UnityEngine;
using System.Collections;

public class DramaAction_N_Light:DramaAction{

	public Color SetLight = Color.white;
	public override IEnumerator Action(){
		StageLighting.SetColor (SetLight);

		yield return 0;
	}
}
