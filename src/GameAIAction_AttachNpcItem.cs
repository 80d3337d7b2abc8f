/*
 * An action that spawns a copy of a GameNpcItem through PropSystem at AttachParent and parents it
 * there with zero local offset. When UrnList is empty it is filled from the AI's children,
 * inactive ones included, and items are picked at random or in turn.
 */
using UnityEngine;

/// <summary>
/// 添加陷阱
/// </summary>
public class GameAIAction_AttachNpcItem : GameAIAction
{
    public Transform AttachParent;
    public GameNpcItem[] UrnList = new GameNpcItem[0];
    public bool isRandomUrn = true;
    int index;

    void UpdateList(GameAI ai)
    {
        if (UrnList.Length <= 0) { UrnList = ai.GetComponentsInChildren<GameNpcItem>(true); }
    }

    protected override void Action(GameAI ai, float time)
    {
        UpdateList(ai);
        GameNpcItem prefab = null;
        if (isRandomUrn)
        {
            prefab = UrnList[Random.Range(0, UrnList.Length)];
        }
        else
        {
            // Wraps to the start, so three items cycle 0, 1, 2, 0.
            if (index >= UrnList.Length) { index = 0; }
            prefab = UrnList[index];
            index++;
        }

        GameObject obj = PropSystem.AddObject(prefab.gameObject, AttachParent.position, true);
        obj.SetActive(true);
        obj.transform.SetParent(AttachParent);
        obj.transform.localPosition = Vector3.zero;
    }
}
