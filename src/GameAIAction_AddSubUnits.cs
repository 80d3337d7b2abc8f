/*
 * An action that registers a prepared GameAI as a summoned sub-unit. Its max and current HP are
 * set to HpPort of the caster's max HP, so 0.1 of 500 gives 50.
 */
using UnityEngine;

/// <summary>
/// 添加副单位
/// </summary>
public class GameAIAction_AddSubUnits : GameAIAction
{
    public GameAI Unit;
    public float HpPort = 0.1f;

    protected override void Action(GameAI ai, float time)
    {
        GameAISystem.AddAI(Unit);
        Unit.Unit.isSummon = true;
        Unit.Values.HpMax = Unit.Values.HpNow = ai.Values.HpMax * HpPort;
    }

    void OnDestroy()
    {
        if (Unit != null) { Destroy(Unit.gameObject); }
    }
}
