/*
 * Holds a unit's combat stats, filled from hero data or army data. Totals are computed by folding
 * in the unit's own buffs plus the shared group buffs for its Group. Incoming hits go through
 * AttackHit, which applies dodge, miss chance, defence, attribute scaling and kill overrides.
 * Healing goes through Cure, which caps HP at the living share of max HP. When the object has an
 * AllyTeam, the life count, revivability and acting unit come from that team. Update heals by half
 * the total recovery every half second once the game has started and while the unit is alive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameUnitValue : MonoBehaviour
{
    /// <summary>
    /// Names the shared GameUnitValueGroupBuff list that is merged into every buff-based total.
    /// Units with the same Group share those buffs.
    /// </summary>
    public string Group = "Default";

    public Damage UnitDamage = new Damage(5f, 5f);
    public float AttackSpeed = 1f;
    public float HpMax = 10f;
    public float HpNow = 10f;
    public float HpRecovery = 0;
    public float MoveSpeed = 1f;

    private AllyTeam _team;
    /// <summary>
    /// A team can be revived while Team.Count, its life count, differs from Team.Units.Count. A
    /// unit without a team can be revived only when its HP is exactly 0.
    /// </summary>
    public bool Reviveable
    {
        get
        {
            if (Team != null)
            {
                return (Team.Count != Team.Units.Count);
            }
            else
            {
                return (HpNow == 0);
            }
        }
    }

    #region state value

    public float Def;
    public float Dodge;
    [System.NonSerialized]
    public float Cdr;
    [System.NonSerialized]
    public float ManaReduce;
    [System.NonSerialized]
    public float SkillPower;

    [System.NonSerialized]
    public float Dash;
    public bool DebugMode;

    [System.NonSerialized]
    public int UnitClip = 1;
    [System.NonSerialized]
    public float BattleRangeMax = 1.5f;
    [System.NonSerialized]
    public float BattleRangeMin = 0f;

    public float ResistantKonkBack = 0f;
    public float ResistantFreeze = 0f;
    /// <summary>
    /// Pairs a state tag with a resistance value. GetStateResistant returns the first matching
    /// entry's value, or 0 when no entry matches, and GameUnitState_TimeScale subtracts it from 1
    /// to shorten durations.
    /// </summary>
    [System.Serializable]
    public class StateResistant
    {
        public GameUnitStateTag state;
        public float Value;
    }

    public float GetStateResistant(GameUnitStateTag tag)
    {
        for (int i = 0; i < StateResistantList.Count; i++)
        {
            if (StateResistantList[i].state == tag)
            {
                return StateResistantList[i].Value;
            }
        }
        return 0f;
    }

    public List<StateResistant> StateResistantList = new List<StateResistant>();
    #endregion

    #region value

    /// <summary>
    /// HP starts full, and recovery is a fraction of max HP plus a base amount. For example, HpMax
    /// 200 with percentage 0.01 and base 1 gives 3 HP per second through Update. clip becomes
    /// UnitClip, which divides max HP in Cure.
    /// </summary>
    public void SetValue(Data_Hero data , int clip)
    {
        HpNow =  HpMax          = data.GetHP();
        AttackSpeed             = data.GetHps();
        UnitDamage              = data.GetAtk().Clone();
        Def                     = data.GetDef();
        MoveSpeed               = data.GetMov();
        HpRecovery              = HpMax * data.GetHpr_P() + data.GetHpr_B();
        BattleRangeMax          = data.GetRangMax();
        BattleRangeMin          = data.GetRangMin();
        Cdr                     = data.GetCDr();
        ManaReduce              = data.GetManaReduce();
        SkillPower              = data.GetSkillPower();
        Dodge                   = data.GetDodge();
        Dash                    = data.GetDash();

        UnitClip = clip;
    }

    /// <summary>
    /// Applies the player's global bonuses as percentages. For example, ValueHps 2 with AddUnitHps
    /// 0.1 gives AttackSpeed 2.2, and damage and Def are scaled the same way.
    /// </summary>
    public void SetValue(ArmyInstance army , int clip)
    {
        HpNow = HpMax           = army.ValueHP;
        AttackSpeed             = army.ValueHps * (1f + PlayerValue.AddUnitHps);
        // Player bonuses scale up speed, damage and Def.
        UnitDamage              = army.ValueDamage * (1f + PlayerValue.AddUnitAtk);
        Def                     = army.ValueDef * (1f + PlayerValue.AddUnitDef);
        MoveSpeed               = army.ValueMov;
        HpRecovery              = army.ValueHpr;
        BattleRangeMax          = army.Base.GetRangMax();
        BattleRangeMin          = army.Base.GetRangMin();
        Cdr                     = army.ValueCdr;
        ManaReduce              = army.ValueManaReduce;
        SkillPower              = army.ValueSkillPower;
        Dodge                   = army.ValueDodge;

        UnitClip = clip;
    }

    TargetableObject _unit;
    /// <summary>
    /// Returns the team's Deputy when this object has an AllyTeam. Otherwise it returns this
    /// object's TargetableObject, looked up once and cached.
    /// </summary>
    public TargetableObject Unit
    {
        get
        {
            AllyTeam team = GetComponent<AllyTeam>();
            if (Team != null)
            {
                return team.Deputy;
            }
            else
            {
                if (_unit == null)
                {
                    _unit = GetComponent<TargetableObject>();
                }
                return _unit;
            }
        }
    }

    /// <summary>
    /// Caches the AllyTeam lookup. While no team exists the cache stays null, so each call looks
    /// the team up again.
    /// </summary>
    public AllyTeam Team
    {
        get
        {
            if (_team == null)
            {
                _team = GetComponent<AllyTeam>();
            }
            return _team;
        }
    }

    public float GetBattleRangeMax()
    {
        return BattleRangeMax;
    }

    public float GetBattleRangeMin()
    {
        return BattleRangeMin;
    }

    /// <summary>
    /// Adds each buff's AddDamageScale onto a base of 1. For example, buffs of 0.2 and 0.3 return
    /// UnitDamage times 1.5.
    /// </summary>
    public Damage TotalDamage
    {
        get
        {
            float add = 1f;
            List<GameUnitValueBuff> list = TotalBuffs;
            for (int i = 0; i < list.Count; i++)
            {
                add += list[i].AddDamageScale;
            }
            return UnitDamage * add;
        }
    }

    /// <summary>
    /// Holds float arrays per tag. AddTag replaces any earlier values for that tag, and GetTagValue
    /// returns 0 for an unknown tag or for an index past the array's end.
    /// </summary>
    Dictionary<string, float[]> Tags = new Dictionary<string, float[]>();

    public void AddTag(string tag, params float[] vals)
    {
        Tags[tag] = vals;
    }

    public float GetTagValue(string tag, int index)
    {
        if (Tags.ContainsKey(tag) && index < Tags[tag].Length)
        {
            return Tags[tag][index];
        }
        return 0;
    }

    /// <summary>
    /// Each buff removes its AddDefScale share of the damage that still gets through, so reductions
    /// stack multiplicatively. For example, Def 0.2 with a 0.5 buff gives 0.2 + 0.8 × 0.5 = 0.6.
    /// The total is capped at 1.
    /// </summary>
    public float TotalReduce
    {
        get
        {
            float def = Def;
            List<GameUnitValueBuff> list = TotalBuffs;
            for (int i = 0; i < list.Count; i++)
            {
                def += (1f - def) * list[i].AddDefScale;
            }
            def = Mathf.Min(def, 1f);
            return def;
        }
    }

    /// <summary>
    /// Multiplies the base speed by every buff's MoveScale, so 1 is neutral. For example, scales of
    /// 1.2 and 0.5 leave 0.6 of the base speed.
    /// </summary>
    public float TotalMoveSpeed
    {
        get
        {
            float mov = this.MoveSpeed;
            List<GameUnitValueBuff> list = TotalBuffs;
            for (int i = 0; i < list.Count; i++)
            {
                mov *= list[i].MoveScale;
            }
            return mov;
        }
    }

    /// <summary>
    /// Sums DropFoodRate over all buffs, starting from 0, since the unit itself has no base drop
    /// rate.
    /// </summary>
    public float TotalFoodDrop
    {
        get
        {
            float foodrate = 0;
            List<GameUnitValueBuff> list = TotalBuffs;
            for (int i = 0; i < list.Count; i++)
            {
                foodrate += list[i].DropFoodRate;
            }
            return foodrate;
        }
    }

    /// <summary>
    /// Starts at 1 and adds each AddFoodCure, so a single 0.5 bonus makes food cures 1.5 times as
    /// strong.
    /// </summary>
    public float TotalFoodEffect
    {
        get
        {
            float foodeffect = 1;
            List<GameUnitValueBuff> list = TotalBuffs;
            for (int i = 0; i < list.Count; i++)
            {
                foodeffect += list[i].AddFoodCure;
            }
            return foodeffect;
        }
    }

    /// <summary>
    /// Adds each buff's knock-back resistance to the unit's own ResistantKonkBack.
    /// </summary>
    public float TotalResistantKonkBack
    {
        get
        {
            float r = ResistantKonkBack;
            List<GameUnitValueBuff> list = TotalBuffs;
            for (int i = 0; i < list.Count; i++)
            {
                r += list[i].ResistantKonkBack;
            }

            return r;
        }
    }

    /// <summary>
    /// Adds the flat recovery to every buff's AddHpr_B, plus HpMax times the summed AddHpr_P. For
    /// example, 2 + 1 flat with 0.01 of 100 max HP gives 4.
    /// </summary>
    public float TotalHpRecovery
    {
        get
        {
            float recovery = HpRecovery;
            float p = 0;
            List<GameUnitValueBuff> list = TotalBuffs;
            for (int i = 0; i < list.Count; i++)
            {
                recovery += list[i].AddHpr_B;
                p += list[i].AddHpr_P;
            }
            return recovery + HpMax * p; ;
        }

    }

    /// <summary>
    /// These three totals return the base values, with no buff contribution.
    /// </summary>
    public float TotalSkillCD
    {
        get
        {
            return Cdr;
        }
    }

    public float TotalManaReduce
    {
        get
        {
            return ManaReduce;
        }
    }

    public float TotalSkillPower
    {
        get
        {
            return SkillPower;
        }
    }

    #endregion

    #region buff

    /// <summary>
    /// Buffs holds this unit's own buffs. BuffsDel and BuffsAdd are scratch lists that are cleared
    /// and reused on each call.
    /// </summary>
    private List<GameUnitValueBuff> Buffs = new List<GameUnitValueBuff>();
    private List<GameUnitValueBuff> BuffsDel = new List<GameUnitValueBuff>();
    private List<GameUnitValueBuff> BuffsAdd = new List<GameUnitValueBuff>();

    /// <summary>
    /// Refills the shared BuffsAdd list with the unit's own buffs followed by the group's buffs,
    /// and returns that list. Every read rebuilds the same list, so a caller must finish iterating
    /// before asking for another total.
    /// </summary>
    private List<GameUnitValueBuff> TotalBuffs
    {
        get
        {
            BuffsAdd.Clear();

            BuffsAdd.AddRange(Buffs);

            BuffsAdd.AddRange(GameUnitValueGroupBuff.GetGroup(Group));

            return BuffsAdd;
        }
    }

    /// <summary>
    /// Deleting first means reapplying a key replaces the old buff instead of stacking, so BuffAdd
    /// leaves at most one buff per key.
    /// </summary>
    public void BuffAdd(GameUnitValueBuff buff, string key)
    {
        BuffDel(key);
        buff.key = key;
        Buffs.Add(buff);
    }

    /// <summary>
    /// Returns the first own buff with the key, or null when there is none. Group buffs are not
    /// searched.
    /// </summary>
    public GameUnitValueBuff BuffGet(string key)
    {
        for(int i = 0 ; i < Buffs.Count ; i++)
        {
            if (Buffs[i].key == key)
            {
                return Buffs[i];         
            }
        }
        return null;
    }

    /// <summary>
    /// Matches are collected first and removed afterwards, so the list isn't changed while it is
    /// being indexed. Every buff with the key is removed.
    /// </summary>
    public void BuffDel(string key)
    {
        BuffsDel.Clear();

        for (int i = 0; i < Buffs.Count; i++)
        {
            if (Buffs[i].key == key)
            {
                BuffsDel.Add(Buffs[i]);
            }
        }

        for (int i = 0; i < BuffsDel.Count; i++)
        {
            Buffs.Remove(BuffsDel[i]);
        }
    }
    #endregion

    #region pubilc method

    /// <summary>
    /// Heals by Percentage of HpMax plus the damage value, multiplied by TotalFoodEffect for
    /// food-tagged cures. HP is capped at the per-life share times LifeCount; for example, HpMax
    /// 300 with UnitClip 3 and LifeCount 2 caps it at 200. OutPoint gets the full amount, even when
    /// the cap restores less.
    /// </summary>
    public float Cure(HitInfo cure)
    {
        float point = cure.Percentage * HpMax;
        point += cure.damage.GetDamage();
        if (cure.ContainTag(AttributeLabels.Food))    // 補血量
        {
            point *= TotalFoodEffect;
        }
        HpNow = Mathf.Min(HpNow + point, HpMax / UnitClip * LifeCount);

        cure.OutPoint = point;
        return point;
    }

    /// <summary>
    /// HP reaches exactly 0 because AttackHit clamps it there.
    /// </summary>
    public bool isDead
    {
        get
        {
            return HpNow == 0;
        }
    }

    /// <summary>
    /// Two separate rolls, first the unit's Dodge and then the hit's MissRate, can each return a
    /// miss without changing HP. Otherwise the hit is marked as landed and the rolled damage is
    /// reduced.
    /// </summary>
    public DamageResult AttackHit(HitInfo hit)
    {
        DamageResult dr = new DamageResult();
        if (Random.Range(0f, 1f) < Dodge) { dr.isMiss = true; return dr; }
        if (Random.Range(0f, 1f) < hit.MissRate) { dr.isMiss = true; return dr; }

        hit.isHitTarget = true;
        dr.dmg = hit.damage.GetDamage();

        float def = TotalReduce;
        float ignore = hit.IgnoringDefense;
        // IgnoringDefense removes that fraction of the defence. For example, TotalReduce 0.6 with
        // ignore 0.5 leaves 0.3, so 70% of the damage lands.
        def = def * (1 - ignore);

        dr.dmg *= (1 - def);

        // Each attribute setting whose tag the hit carries multiplies the damage by its Scale, so
        // several matches compound.
        for (int i = 0; i < Unit.AttributesDmgScaleSetting.Count; i++)
        {
            TargetableObject.AttributesDmgScale tags = Unit.AttributesDmgScaleSetting[i];
            if (hit.ContainTag(tags.AttributeTag))
            {
                dr.dmg *= tags.Scale;
            }
        }


        // A kill hit replaces the computed damage. A unit without a team loses all its remaining
        // HP, while a team loses one member's share plus 1; for example, HpMax 300 with MaxLength
        // 3 deals 101.
        if (hit.KillTarget)
        {
            AllyTeam team = Team;
            if (team == null)
            {
                dr.dmg = HpNow;
            }
            else
            {
                dr.dmg = HpMax / team.MaxLength + 1f;
            }
        }
        // OutPoint records at most the current HP, and HP is kept between 0 and HpMax.
        hit.OutPoint = Mathf.Min(dr.dmg, HpNow);
        HpNow = Mathf.Clamp(HpNow - dr.dmg, 0, HpMax);
        return dr;
    }

    /// <summary>
    /// Gives the team's Count, or 1 for a unit without a team. Cure multiplies the per-life HP
    /// share by this value.
    /// </summary>
    public int LifeCount
    {
        get
        {
            if (Team != null)
            {
                return Team.Count;
            }
            else
            {
                return 1;
            }
        }
    }
    #endregion

    void OnEnable()
    {
    }

    /// <summary>
    /// Follows the same steps as the regeneration in Update, but as a coroutine. It waits about
    /// half a second of frame time, skips while the game hasn't started or the unit is dead, and
    /// then cures half the total recovery.
    /// </summary>
    IEnumerator HprUpdate()
    {
        while (true)
        {
            for (float i = 0; i < 0.5f; i += Time.deltaTime)
            {
                yield return 0;
            }
            if (!Game.isGameStart) { continue; }
            if (isDead)
            {
                continue;
            }
            float curepoint = this.TotalHpRecovery * 0.5f;
            if (curepoint != 0)
            {
                HitInfo cure = HitInfo.Get(Unit, Unit);
                hprDmg.Max = hprDmg.Min = curepoint;
                cure.damage = hprDmg;
                Cure(cure);
            }
            yield return 0;
        }
    }

    /// <summary>
    /// hprTimeCnt builds up frame time toward each half-second tick. hprDmg is one Damage reused by
    /// every regeneration cure, with both its bounds set to the amount.
    /// </summary>
    float hprTimeCnt;
    Damage hprDmg = new Damage(0, 0);

    void Update()
    {
        hprTimeCnt += Time.deltaTime;
        if (hprTimeCnt > 0.5f)
        {
            // Subtracting the counter from itself resets it to 0, so time past 0.5 seconds is not
            // carried into the next tick.
            hprTimeCnt -= hprTimeCnt;

            if (!Game.isGameStart) { return; }
            if (isDead) { return; }

            // Each tick applies half the per-second recovery, and a recovery of exactly 0 skips
            // the cure.
            float curepoint = this.TotalHpRecovery * 0.5f;
            if (curepoint != 0)
            {
                HitInfo cure = HitInfo.Get(Unit, Unit);
                hprDmg.Max = hprDmg.Min = curepoint;
                cure.damage = hprDmg;
                Cure(cure);
            }
        }
    }
}
