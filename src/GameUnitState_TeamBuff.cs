/*
 * Adds a value buff to the shared list for Group, which every GameUnitValue with that Group
 * includes in its totals. The buff can be scaled by the clip count or the life count, and it can
 * give a time-scale boost to this object's AI or to each unit of its ally team. When an ally dies,
 * the buff is recomputed, or it is removed if this holder is dead. Removing it at state end also
 * takes away every time-scale entry this state owns.
 */
using UnityEngine;

public class GameUnitState_TeamBuff : GameUnitState
{
    public float DurationTime = 0f;

    /// <summary>
    /// With one the scale stays 1. The other two values multiply the damage and defence bonuses by
    /// Value.UnitClip or Value.LifeCount.
    /// </summary>
    public enum MultipliedType
    {
        one = 0 ,
        TeamLifeCount = 1 ,
        TeamClip,
    }

    public MultipliedType MultiType;

    public string Group = "Ally";

    public float AddDamageScale; //攻擊力
    public float AddDefScale; //減傷
    public float AddTimeScale; //TSA
    public float DorpFood;

    public float FoodEffect;
    public float MovScale = 1f;

    public override void OnStateStart()
    {
        UpdateBuff();
        // 存活 DurationTime 秒，並且累加存活時間     
        if (DurationTime > 0)
        {
            PlayDuration(DurationTime);
        }
    }

    public override void OnAllyUnitDead()
    {
        // A dead holder removes its buff by calling OnStateEnd directly. Otherwise, rebuilding
        // picks up the new life or clip count.
        if (Value.isDead) { OnStateEnd(); }
        else { UpdateBuff(); }
    }

    private void UpdateBuff()
    {
        GameUnitValueBuff add = new GameUnitValueBuff();

        float scale = 1;
        switch (MultiType)
        {
            case MultipliedType.TeamClip:
                scale = Value.UnitClip;
                break;
            case MultipliedType.TeamLifeCount:
                scale = Value.LifeCount;
                break;
        }
        // A scale of 0, such as no lives left, skips adding the group buff. Only damage and
        // defence are scaled, while movement and food values are passed through as they are.
        if (scale > 0)
        {
            add.AddDamageScale = AddDamageScale * scale;
            add.AddDefScale = AddDefScale * scale;
            add.MoveScale = MovScale;

            add.DropFoodRate = DorpFood;
            add.AddFoodCure = FoodEffect;
            GameUnitValueGroupBuff.AddBuff(add, BuffKey, Group);
        }

        // An AddTimeScale of 0.5 registers a factor of 1.5 with this state as its owner, so
        // TSARemove(this) can later take it back.
        if (AddTimeScale > 0)
        {
            GameAI AI = GetComponent<GameAI>();
            AllyTeam team = GetComponent<AllyTeam>();
            if (AI != null)
            {
                AI.TSAAdd(1 + AddTimeScale, this);
            }
            else if (team != null)
            {
                foreach (AllyUnit unit in team.Units)
                {
                    AI = unit.GetComponent<GameAI>();
                    AI.TSAAdd(1 + AddTimeScale, this);
                }
            }
        }
    }

    /// <summary>
    /// Deletes the group buff by key, then removes this state's time-scale entry from every team
    /// member if an AllyTeam is present, otherwise from this object's AI.
    /// </summary>
    public override void OnStateEnd()
    {
        GameUnitValueGroupBuff.DelBuff(BuffKey, Group);
        AllyTeam team = GetComponent<AllyTeam>();
        if (team != null)
        {
            foreach (AllyUnit unit in team.Units)
            {
                GameAI AI = unit.GetComponent<GameAI>();
                AI.TSARemove(this);
            }
        }
        else 
        {
            GameAI AI = GetComponent<GameAI>();
            if (AI != null)
                AI.TSARemove(this);
        }
    }

    /// <summary>
    /// The key is built from Key. AddBuff deletes any entry with the same key first, so recomputing
    /// replaces the earlier buff instead of stacking it.
    /// </summary>
    private string BuffKey {
        get
        {
            return "Buff" + Key;
        }
    }
}
