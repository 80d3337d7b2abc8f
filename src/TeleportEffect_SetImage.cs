/*
 * On enable, copies the current stage's display card sprite into every listed Image, so the images
 * match whichever stage is selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeleportEffect_SetImage : MonoBehaviour {

    public Image[] SetTextures;
    public UI_StageSelect Stage;

    void OnEnable()
    {
        for (int ii = 0; ii < SetTextures.Length; ii++)
            SetTextures[ii].sprite = Stage.CurrentStage.DisplayCard;
    }
}
