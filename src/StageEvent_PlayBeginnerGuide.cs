/*
 * Once no drama is playing and more than a second of such time has passed, shows guide
 * BeginnerGuidejKey when the camera has covered the fraction port of the stage length.
 */
using UnityEngine;

public class StageEvent_PlayBeginnerGuide : StageEvent {	
	public int BeginnerGuidejKey;
	public float port;
	bool isPlay;
	float wait;
	void Update(){
		if (isPlay) {
			return;
		}
		if (DramaSystem.isPlayng) {
			return;
		}
		wait += Time.deltaTime;
		if (wait > 1) {
			float CameraPosX = StageCamera.Cam.transform.position.x;
			float per = CameraPosX / Game.GameLength;
			if (Game.isFlip) {
				// On flipped stages progress counts from the far end: a camera at 30% of the
				// length counts as 0.7.
				per = 1 - per;
			}
			if (per >= port) {
				UI_BeginnerGuide.Play( BeginnerGuidejKey);
				isPlay = true;
			}
		}
	}
}
