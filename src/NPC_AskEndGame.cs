/*
 * Touching this object asks a yes/no question and, on a yes to this object's prompt, ends the
 * battle.
 */
using UnityEngine;
using System.Collections;

public class NPC_AskEndGame : TouchableObject
{

    public override void OnInputDown()
    {
        StartCoroutine(Ask());
    }

    IEnumerator Ask()
    {
        yield return StartCoroutine(UI_YesOrNo.StartSelect(this, Language.GetText(10125)));
        // PevFunction is compared so that an answer given to another object's prompt is ignored.
        if (UI_YesOrNo.PevFunction == this && UI_YesOrNo.Anser)
        {
            Game.main.BattleEnd();
        }
    }
}
