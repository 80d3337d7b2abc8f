using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Slides the stage camera along x to PosX over 0.5 s of real time, keeping y and z unchanged.
/// </summary>
public class UI_BeginnerGuideEvent_MoveCame : UI_BeginnerGuideEvent {

    public float PosX;

    public override IEnumerator Action()
    {
        Transform cam = StageCamera.Cam.transform;
        Vector3 Start = cam.position;
        Vector3 target = cam.position;
        target.x = PosX;

        float moveTime = 0.5F;

        for(float i = 0; i < moveTime; i+= Time.unscaledDeltaTime)
        {
            // For example, moving from x 0 to PosX 10, the camera is at x 5 when i is 0.25; the
            // line after the loop snaps it exactly to the target.
            cam.position = Vector3.Lerp(Start, target, i / moveTime);
            yield return 0;
        }
        cam.position = target;
    }
}
