/*
 * Holds a unit class's base stats and turns them into effective stats, info text and an affix
 * list, using equipment values summed once per frame. Subclasses supply the equipment, base prefab
 * and skill by overriding the virtual members; the defaults here give no equipment, no skill and a
 * null base type. GetUnit and GetDisplay both call SetEquip first, so a subclass can prepare the
 * base prefab before it is copied. The copy becomes either a playable unit carrying its attached
 * AI objects or an inert preview wrapped in UnitDisplay.
 */
using System.Collections.Generic;
using UnityEngine;

public class Data_Class : MonoBehaviour {
    public bool Unlock = false;
    public int Count = 0;
    public int NameKey = 0;

    public Damage Atk;
    public int HP;
    public float Def;
    public float Mov = 1;

    public int InfoKey = 0;

    public List<GameObject> AttachAI = new List<GameObject>();

    public string ClassName { get { return Language.GetText(NameKey); } }
    public virtual AllyUnit BaseType { get { return null; } }
    public virtual int TroopLevel { get { return 0; } }
    public virtual string SkillInfo
    {
        get
        {
            Data_Skill skill = Skill;
            if(skill == null) return string.Empty;
            return skill.Name + "\n" + skill.Info;
        }
    }
    /// <summary>
    /// One list object is reused and cleared on every read of AffixList, so a list returned earlier
    /// changes when the property is read again.
    /// </summary>
    List<GameAffixInstance> _AffixList = new List<GameAffixInstance>();
    public virtual List<GameAffixInstance> AffixList
    {
        get {
            _AffixList.Clear();
            // Building affixes come first, each instanced at level 0, followed by the affixes
            // granted by the current equipment set.
            for(int i = 0 ; i < BuildingSystem.AllAffix.Count ; i++)
            {
                _AffixList.Add(BuildingSystem.AllAffix[i].GetInstance(0));
            }
            List<GameAffixInstance> temp = EquipSetSystem.GetAffix(Equips);
            for(int i = 0;i < temp.Count;i++)
            {
                _AffixList.Add(temp[i]);
            }
            return _AffixList;
        }
    }
    public virtual string ValueInfo
    {
        get
        {
            string info = CommonWords.Value_HP +": "+ GetHP() + "\n";
            info += CommonWords.Value_Dmg + ": " + GetAtk().Min + "~" + GetAtk().Max + "\n";
            // GetHps is a rate, so its reciprocal is shown as seconds per attack, rounded to two
            // decimals: a rate of 1.5 shows 0.67.
            info += CommonWords.Value_Hps + ": " + Mathf.Round(1 / GetHps() * 100) / 100f + "(" + CommonWords.Time_Second + ")\n";
            // Def is a fraction shown as a percent with one decimal: 0.2346 becomes 234.6, rounds
            // to 235 and shows 23.5%.
            info += CommonWords.Value_Def + ": " + Mathf.Round(GetDef() * 1000) / 10f + "%\n";
            info += CommonWords.Value_Mov + ": " + GetMov() + "\n";
            return info;
        }
    }
    public virtual Data_Skill Skill { get { return null; } }
    public virtual GameUnitState[] EquipTalent { get { return new GameUnitState[0]; } }

    private int _ValueFrameCnt = 0;
    private EquipValue _Values;
    public virtual EquipValue AllEquipValues
    {
        get
        {
            // The sum is rebuilt only when the frame count has changed or nothing is cached, so
            // many Get calls in one frame share one pass over Equips; an equipment change shows up
            // from the next frame on.
            if(_ValueFrameCnt != Time.frameCount || _Values == null)
            {
                _ValueFrameCnt = Time.frameCount;
                _Values = new EquipValue();
                for(int i = 0;i< Equips.Length;i++)
                {
                    // EquipValue supports +, so the totals are built by adding each item's values
                    // onto an empty EquipValue.
                    _Values += Equips[i].Values;
                }
            }

            return _Values;
        }
    }
    public virtual EquipInstance[] Equips { get { return new EquipInstance[0]; } }
    public virtual Damage GetAtk()
    {
        // Flat equipment damage is added before the percent bonus scales the whole: Atk 10, B_DMG
        // 5 and P_DMG 0.2 give (10 + 5) * 1.2 = 18.
        return (Atk + AllEquipValues.B_DMG) * (1 + AllEquipValues.P_DMG);
    }
    public virtual float GetHP()
    {
        return (HP + AllEquipValues.B_HP) * (1 + AllEquipValues.P_HP);
    }
    public virtual float GetDef()
    {
        // Defence sources multiply the share of damage that gets through: Def 0.2 and P_DEF 0.5
        // give 1 - 0.8 * 0.5 = 0.6.
        return 1-(1 - Def)* (1 - AllEquipValues.P_DEF);
    }
    public virtual float GetMov()
    {
        return (Mov)* (1 + AllEquipValues.P_MOV); 
    }
    public virtual float GetDash()
    {
        return AllEquipValues.P_DASH;
    }
    public virtual float GetHps()
    {
        return 1; 
    }
    public virtual float GetGF()
    {
        return 1 + AllEquipValues.P_GF;
    }
    public virtual float GetIF()
    {
        return 1 + AllEquipValues.P_IF;
    }
    public virtual float GetEF()
    {
        return 1 + AllEquipValues.P_EF;
    }
    public virtual float GetCDr()
    {
        return AllEquipValues.P_CDR ;
    }
    public virtual float GetHpr_P()
    {
        return AllEquipValues.P_HPR;
    }
    public virtual float GetHpr_B()
    {
        return AllEquipValues.B_HPR;
    }
    public virtual float GetMpr()
    {
        return AllEquipValues.P_MPR;
    }
    public virtual float GetUntAtk()
    {
        return AllEquipValues.P_UNT_ATK;
    }
    public virtual float GetUntDef()
    {
        return AllEquipValues.P_UNT_DEF;
    }
    public virtual float GetUntHps()
    {
        return AllEquipValues.P_UNT_ATKSPD;
    }
    public virtual float GetRangMax()
    {
        return 1;
    }
    public virtual float GetRangMin()
    {
        return 0;
    }
    public virtual float GetTroopCDr()
    {
        return AllEquipValues.P_TroopCdr;
    }
    public virtual float GetManaReduce()
    {
        return AllEquipValues.P_ManaReduce;
    }
    public virtual float GetSkillPower()
    {
        return AllEquipValues.P_SkillPower;
    }
    public virtual float GetDodge()
    {
        return AllEquipValues.P_Dodge;
    }
    public virtual AllyUnit GetUnit()
    {
        SetEquip();
        // The clone is forced active and shown in the hierarchy, whatever state the prefab is in.
        GameObject unit =  Instantiate(BaseType.gameObject);
        unit.SetActive(true);
        unit.hideFlags = HideFlags.None;
        AllyUnit u = unit.GetComponent<AllyUnit>();
        foreach(GameObject ai in AttachAI)
        {
            AttachAIObj(ai,u);
        }
        return u;
    }
    public virtual UnitDisplay GetDisplay()
    {
        SetEquip();
        return new UnitDisplay(BaseType.gameObject);
    }
    protected virtual void SetEquip()
    {
    }
    /// <summary>
    /// Copies the AI prefab and parents it to the unit at its local origin, so the copy follows the
    /// unit.
    /// </summary>
    protected void AttachAIObj(GameObject ai,AllyUnit ally)
    {
        GameObject g = Instantiate(ai);
        g.transform.SetParent(ally.transform);
        g.transform.localPosition = Vector3.zero;
    }
    
}
/// <summary>
/// Wraps a clone of a unit prefab used only for showing: its Projection and every TouchableObject
/// component are disabled, and it is hidden from the hierarchy list.
/// </summary>
public class UnitDisplay
{
    public GameObject display;
    Animator animator;
    Vector3 initScale;

    public UnitDisplay(GameObject unit)
    {
        display = GameObject.Instantiate(unit);
        animator = display.GetComponent<Animator>();
        // The prefab's scale is kept so that Scale always multiplies from it instead of
        // compounding on earlier values.
        initScale = display.transform.localScale;
        display.GetComponent<Projection>().enabled = false;
        TouchableObject[] tos = display.GetComponents<TouchableObject>();
        foreach(TouchableObject to in tos)
        {
            to.enabled = false;
        }
        display.hideFlags = HideFlags.HideInHierarchy;
        display.SetActive(true);
    }
    public float Scale
    {
        set
        {
            display.transform.localScale = initScale * value;
        }
    }
    public float LightColor
    {
        set
        {
            Color c = new Color(value, value, value, 1);
            Renderer[] rs = display.GetComponentsInChildren<Renderer>();
            foreach(Renderer r in rs)
            {
                // Renderers with a fully transparent material colour are skipped so they stay
                // invisible; the others get a grey of the given brightness, and reading r.material
                // gives each renderer its own material instance.
                if(r.material.color.a == 0) continue;
                r.material.color = c;
            }
        }
    }
    public void CrossFade(string action, float fade)
    {
        animator.CrossFade(action,fade);
    }
    public Vector3 Pos
    {
        get
        {
            // Pos is a fraction of ScreenWorldSize on x and y, with z passed through unchanged:
            // with a width of 20, an x of 0.5 means world x 10, and the setter below applies the
            // same mapping in reverse.
            Vector3 screenSize = ViewInfo.ScreenWorldSize;
            Vector3 scale = display.transform.position;
            return new Vector3(scale.x / screenSize.x, scale.y / screenSize.y, scale.z);
        }
        set
        {
            Vector3 screenSize = ViewInfo.ScreenWorldSize;
            float x = screenSize.x * value.x;
            float y = screenSize.y * value.y;
            display.transform.position = new Vector3(x,y,value.z);
        }
    }
    public void Del()
    {
        // Destroys the cloned object; the wrapper holds no other resources.
        GameObject.Destroy(display);
    }
}
