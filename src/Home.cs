/*
 * Sets itself as the static instance when enabled and runs startup work over several frames,
 * ending with a live copy of the guide that is destroyed again on disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Home : GameScene {
    public static Home main;

    Drama PlayDrama;

    public HomeGuide Guide;
    GameObject guide;

    protected override void OnEnable() {
        main = this;

        base.OnEnable();
        StartCoroutine(OpenCoro());
    }
    IEnumerator OpenCoro() {
        BuildingSystem.SetShell();
        // Each yield return 0 waits one frame, so these steps run in this order on successive
        // frames.
        yield return 0;

        if (Music.CurrentMusicName != "Street") {
            Music.Play("Street", 0f);
        }
        yield return 0;

        MissionSystem.SystemUpdate();
        yield return 0;

        MailBoxSystem.SystemUpdate();
        yield return 0;

        // The Guide template stays as it is; the copy takes its position, rotation and parent.
        guide = Instantiate(Guide.gameObject, Guide.transform.position, Guide.transform.rotation) as GameObject;
        guide.transform.SetParent(Guide.transform.parent);
        guide.SetActive(true);
    }





    
    protected override void OnDisable() {
        base.OnDisable();

        if (guide != null) {
            Destroy(guide);
        }
    }
}
