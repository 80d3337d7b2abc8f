/*
 * Groups the AllyUnit bodies of one squad behind a single shared GameUnitValue, so the squad has
 * one HP pool and a hit on any unit lands on it. CreateUnit, reached through SetHero or SetTeam,
 * spawns the units, scales HpMax by the unit count and applies talents and affixes. OnHit then
 * turns lost HP into unit deaths using equal HP slices. Start registers the team by GameObject
 * name and in one of four static slots by type. Damage taken is summed and shown in batches by a
 * DisplayDamage loop that repeats every 0.4 seconds while any unit lives.
 */
using UnityEngine;
using System.Collections.Generic;

public class AllyTeam : MonoBehaviour
{
    public List<AllyUnit> Units = new List<AllyUnit>();
    /// <summary>
    /// Keyed by GameObject name in Start; a later team with the same name replaces the earlier
    /// entry.
    /// </summary>
    public static Dictionary<string, AllyTeam> Teams = new Dictionary<string, AllyTeam>();

    public int MaxLength
    {
        get
        {
            // Counts every unit, dead or alive; Count counts only the living ones.
            return Units.Count;
        }
    }
    public bool isIntact
    {
        get
        {
            for (int i = 0; i < Units.Count; i++)
            {
                if (Units[i].isDead)
                    return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Horizontal spread of the living units. It is 0 when none or only one lives; living units at
    /// x 1, 4 and 6 give 5.
    /// </summary>
    public float TeamWidth
    {
        get
        {
            float maxx = -999999f;
            float minx = 999999f;
            int count = 0;
            for (int i = 0; i < Units.Count; i++)
            {
                if (!Units[i].isDead)
                {
                    count++;
                    maxx = Mathf.Max(Units[i].transform.position.x, maxx);
                    minx = Mathf.Min(Units[i].transform.position.x, minx);
                }
            }
            if (count == 0)
            {
                return 0;
            }
            return maxx - minx;
        }
    }


    public Data_Class ClassLink;

    public UI_HpBar AllyHpBar;

    public Sprite DefaultIcon;

    /// <summary>
    /// Looked up on this GameObject on first use and cached.
    /// </summary>
    GameUnitValue _Value;
    public GameUnitValue Value
    {
        get
        {
            if (_Value == null)
            {
                _Value = GetComponent<GameUnitValue>();
            }
            return _Value;
        }
    }

    [System.NonSerialized]
    public List<GameAffixInstance> affixList = new List<GameAffixInstance>();

    /// <summary>
    /// Damage summed by OnHit between DisplayDamage calls, and reset to 0 once shown.
    /// </summary>
    float YeildDamage;

    protected bool DmgDisplayYeild
    {
        get
        {
            return GameSetting.IsYeildDamage;
        }
    }

    public AllyTeamType type;


    /// <summary>
    /// First living unit in list order, or null when all are dead.
    /// </summary>
    public AllyUnit Deputy
    {
        get
        {
            for (int i = 0; i < Units.Count; i++)
            {
                if (!Units[i].isDead)
                {
                    return Units[i];
                }
            }
            return null;
        }
    }

    public bool isAllDead
    {
        get
        {
            for (int i = 0; i < Units.Count; i++)
            {
                if (!Units[i].isDead)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// A wiped-out team is skipped; otherwise the shared value is tagged Ally and every affix
    /// reacts to the new stage.
    /// </summary>
    public void OnStageStart()
    {
        if (isAllDead)
            return;
        Value.Group = "Ally";
        foreach (var state in affixList)
        {
            state.OnStageStart(Value);
        }
    }

    public int Count
    {
        get
        {
            int i = 0;
            for (int j = 0; j < Units.Count; j++)
            {
                if (!Units[j].isDead)
                {
                    i++;
                }
            }
            return i;
        }
    }

    /// <summary>
    /// Start fills these slots from the team's type, and each slot holds the last team of that type
    /// to start.
    /// </summary>
    static AllyTeam _Hero;
    public static AllyTeam Hero
    {
        get
        {
            return _Hero;
        }
    }

    static AllyTeam _Front;
    public static AllyTeam Front
    {
        get
        {
            return _Front;
        }
    }
    static AllyTeam _Center;
    public static AllyTeam Center
    {
        get
        {
            return _Center;
        }
    }
    static AllyTeam _Back;
    public static AllyTeam Back
    {
        get
        {
            return _Back;
        }
    }

    /// <summary>
    /// Frame number of the last Focus computation, so the average is worked out at most once per
    /// frame.
    /// </summary>
    int FocusCnt = 0;
    Vector3 _Focus;
    /// <summary>
    /// Mean position of the living units, or zero when none live.
    /// </summary>
    public Vector3 Focus
    {
        get
        {
            if (FocusCnt != Time.frameCount)
            {
                FocusCnt = Time.frameCount;
                _Focus = Vector3.zero;
                int count = 0;
                for (int i = 0; i < Units.Count; i++)
                {
                    var unit = Units[i];
                    if (unit.isDead)
                        continue;

                    _Focus += unit.transform.position;
                    count++;
                }
                if (count <= 0)
                    return Vector3.zero;
                _Focus = _Focus / count;
            }
            return _Focus;
        }
    }

    public List<AllyUnit>.Enumerator GetEnumerator()
    {
        return Units.GetEnumerator();
    }

    /// <summary>
    /// Builds a single unit and publishes Units[0] as AllyUnit.Hero; the skill hook runs after the
    /// value has been sized.
    /// </summary>
    public void SetHero(Data_Class data)
    {
        CreateUnit(data, 1, null, data.AffixList);
        AllyUnit.Hero = Units[0];

        if (MainData.Skill != null)
        {
            MainData.Skill.OnSkillInit(Value);
        }
        
    }


    /// <summary>
    /// Squad size comes from Technology.Hero_Leadership, not from the army data.
    /// </summary>
    public void SetTeam(ArmyInstance data)
    {
        CreateUnit(data.Base, Technology.Hero_Leadership, data, data.AllAffixs);

        if (data.Base.Skill != null)
        {
            data.Base.Skill.OnSkillInit(Value);
        }
    }
    /// <summary>
    /// Destroys the unit GameObjects and every GameUnitState on this team, so states from a
    /// previous setup do not carry over.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < Units.Count; i++)
        {
            Destroy(Units[i].gameObject);
        }
        Units.Clear();
        var states = GetComponents<GameUnitState>();
        foreach (var item in states)
        {
            Destroy(item);
        }
    }

    void SetIcon(Data_Class data)
    {
        // Exact type check: a subclass of Data_Unit also falls back to DefaultIcon.
        if (data.GetType() == typeof(Data_Unit))
        {
            AllyHpBar.SetIcon(((Data_Unit)data).BattleIcon);
        }
        else
        {
            AllyHpBar.SetIcon(DefaultIcon);
        }

    }
    /// <summary>
    /// Order matters here. The old units and states are destroyed before new ones spawn, and HpMax
    /// is multiplied only after SetValue has set it. If SetValue leaves HpMax at 100 and count is
    /// 3, HpMax and HpNow both become 300.
    /// </summary>
    void CreateUnit(Data_Class data, int count, ArmyInstance instance, List<GameAffixInstance> affix)
    {
        SetIcon(data);
        affixList = affix;
        Clear();
        ClassLink = data;
        for (int i = 0; i < count; i++)
        {
            var unit = data.GetUnit();
            unit.Team = this;
            unit.name = data.BaseType.name + i;
            unit.transform.SetParent(transform);
            Vector3 pos = Vector3.up * 2;
            if (Game.isFlip)
            {
                pos.x += Game.GameLength;
            }

            // Every unit spawns at the team's own position.
            unit.transform.position = transform.position;
            Units.Add(unit);

            // Mirrors each unit on x when the stage is flipped.
            if (Game.main.Stage != null && Game.main.Stage.isFlip)
            {
                var newScale = unit.transform.localScale;
                newScale.x *= -1;
                unit.transform.localScale = newScale;
            }
        }
        if (instance != null)
        {
            Value.SetValue(instance, Count);
        }
        else
        {
            Value.SetValue((Data_Hero)data, Count);
        }
        Value.HpNow = Value.HpMax = Value.HpMax * count;

        foreach (var item in data.EquipTalent)
        {
            item.Attach(this, Value);
        }

        foreach (var item in affixList)
        {
            item.StateHandle(Value);
        }
        // Starts the batched damage display loop.
        DisplayDamage();
    }

    /// <summary>
    /// New list of living units in list order; OnHit uses it to pick the extra casualties.
    /// </summary>
    List<AllyUnit> LifeList
    {
        get
        {
            List<AllyUnit> ls = new List<AllyUnit>();
            for (int i = 0; i < Units.Count; i++)
            {
                if (!Units[i].isDead)
                {
                    ls.Add(Units[i]);
                }
            }
            return ls;
        }
    }

    /// <summary>
    /// Includes dead units as well.
    /// </summary>
    public List<Transform> Transfroms
    {
        get 
        {
            List<Transform> ls = new List<Transform>();
            for (int i = 0; i < Units.Count; i++)
            {
                    ls.Add(Units[i].transform);
            }
            return ls;
        }
    }

    // Use this for initialization
    void Start()
    {
        Value.HpNow = Value.HpMax;
        Teams[name] = this;
        switch (type)
        {
            case AllyTeamType.Hero:
                {
                    _Hero = this;
                }
                break;
            case AllyTeamType.Front:
                {
                    _Front = this;
                }
                break;
            case AllyTeamType.Center:
                {
                    _Center = this;
                }
                break;
            case AllyTeamType.Back:
                {
                    _Back = this;
                }
                break;
            default:
                break;
        }
    }

    public void BattleStart()
    {
        for (int i = 0; i < Units.Count; i++)
        {
            if (Units[i].isDead)
                continue;
            Units[i].BattleStart();
        }
    }

    public void BattleEnd()
    {
        for (int i = 0; i < Units.Count; i++)
        {
            if (Units[i].isDead)
                continue;
            Units[i].BattleEnd();
        }
    }

    #region 功能函数


    /// <summary>
    /// Heals the shared pool and shows the amount returned by Value.Cure in green above Focus.
    /// </summary>
    public void Cure(HitInfo hit)
    {
        NumberDisplayer.Display(Value.Cure(hit), Focus + Vector3.up, Color.green);
    }

    /// <summary>
    /// Resolves a hit on one unit against the shared pool. A miss shows Miss and adds no damage.
    /// Otherwise the HP slices crossed decide the deaths: with HpMax 300 over 3 units, dropping
    /// from 250 to 50 crosses two slices. The hit unit dies, then the first entry of LifeList also
    /// dies. If nobody dies, Hurt is sent to this team's own GameAI instead.
    /// </summary>
    public DamageResult OnHit(AllyUnit unit, HitInfo hit)
    {

        float prevHp = Value.HpNow;

        if (hit.Tags.Contains(AttributeLabels.Death))
        {
            hit.KillTarget = true;
        }
        var dmg = Value.AttackHit(hit);
        if (dmg.isMiss)
        {
            DisplayMiss();
            return dmg;
        }
        YeildDamage += dmg.dmg;

        var LifeCount = GetLifeCount(prevHp) - GetLifeCount(prevHp - dmg.dmg);
        if (LifeCount > 0)
        {
            unit.Die(hit);
            LifeCount--;
            if (LifeCount > 0)
            {
                var ls = LifeList;
                for (int i = 0; i < LifeCount; i++)
                {
                    ls[i].Die(hit);
                }
            }
            // Sends Die to the active AI of every dead unit, including units that died earlier.
            for (int i = 0; i < Units.Count; i++)
            {
                var item = Units[i];
                if (item.isDead)
                {
                    var ai = item.GetComponent<GameAI>();
                    if (ai != null && ai.isActiveAndEnabled)
                        ai.OnForcedEvent("Die");
                }
            }

            var states = GetComponents<GameUnitState>();
            for (int i = 0; i < states.Length; i++)
            {
                var state = states[i];
                state.OnAllyUnitDead();
            }

        }
        else
        {
            var ai = GetComponent<GameAI>();
            if (ai != null)
                ai.OnForcedEvent("Hurt");
        }

        // Runs after every hit that is not a miss, so states can get OnAllAllyUnitDead more than
        // once.
        if (isAllDead)
        {
            foreach (var state in GetComponents<GameUnitState>())
            {
                state.OnAllAllyUnitDead();
            }
        }

        return dmg;
    }

    /// <summary>
    /// Returns the smallest i from 0 to Units.Count for which hp is at or below i times
    /// HpMax/Units.Count. With HpMax 300 over 3 units, hp 250 gives 3, 150 gives 2, 50 gives 1, and
    /// 0 or less gives 0.
    /// </summary>
    int GetLifeCount(float hp)
    {
        float ave = Value.HpMax / Units.Count;
        for (int i = 0; i <= Units.Count; i++)
        {
            if (hp <= ave * i)
            {
                return i;
            }
        }
        return Units.Count;
    }

    /// <summary>
    /// Revives only the first dead unit in list order. It clears Dead, sends a cure with Percentage
    /// 1/Units.Count through OnUnitCure, restarts the unit's AI and turns its renderers back on.
    /// </summary>
    public void Revive(TargetableObject who)
    {
        foreach (var unit in Units)
        {
            if (unit.isDead)
            {
                unit.Dead = false;

                HitInfo info = HitInfo.Get(who, unit);
                info.Percentage = 1f / Units.Count;
                OnUnitCure.Main(info);
                unit.AI.Play();

                foreach (var render in unit.GetComponentsInChildren<Renderer>())
                {
                    render.enabled = true;
                }
                break;
            }
        }
    }
    #endregion

    private void DisplayMiss()
    {
        DamageDisplay.Display("Miss", Focus, Color.white, false);
    }
    //伤害显示器
    public void DisplayDamage()
    {
        if (!DmgDisplayYeild)
            return;


        CancelInvoke("DisplayDamage");
        if (YeildDamage > 0)
        {
            Color color = Color.red;
            TargetableObject.DisplayDamage(YeildDamage, Focus, color);
            YeildDamage = 0;
        }

        if (!isAllDead)
        {
            Invoke("DisplayDamage", 0.4f);
        }
    }
}
