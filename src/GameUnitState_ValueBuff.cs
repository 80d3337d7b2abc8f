/*
 * On start, adds a per-unit buff for damage, defence, movement and knock-back resistance, keyed
 * from this state's Key so that applying it again replaces the earlier buff. It then runs for
 * DurationTime and deletes the buff when the state ends.
 */
using UnityEngine;

public class GameUnitState_ValueBuff : GameUnitState {

    public float AddDamageScale; //攻擊力
    public float AddDefScale; //減傷
    public float MovScale = 1f;
    public float ResistantKonkBack;

    public float DurationTime = 1;
    public override void OnStateStart()
    {
        GameUnitValueBuff add = new GameUnitValueBuff();

        add.AddDamageScale = AddDamageScale;
        add.AddDefScale = AddDefScale;
        add.MoveScale = MovScale;
        add.ResistantKonkBack = ResistantKonkBack;
        Value.BuffAdd(add, BuffKey);
        PlayDuration(DurationTime);
    }

    public override void OnStateEnd()
    {
        Value.BuffDel(BuffKey);
    }

    private string BuffKey
    {
        get
        {
            return "Buff" + Key;
        }
    }
}
