/*
 * Base behaviour for things that can be hit. A hit goes through the unit's GameUnitValue, then the
 * object shows damage, shakes, attaches states, is knocked back and tells its GameAI to play Hurt
 * or Die. Damage numbers are either shown per hit or summed and flushed every 0.4 seconds by a
 * self-rescheduling Invoke started in OnEnable. The class also tints child renderers with the
 * average of colors registered per buff key and lists targetable objects by side.
 */
using UnityEngine;
using System.Collections.Generic;

public class TargetableObject : MonoBehaviour
{
    [System.NonSerialized]
    GameAI _ai;
    List<GameAffixInstance> EmptyAffix;
    /// <summary>
    /// Subclasses override this; the base returns an empty list created once per instance.
    /// </summary>
    public virtual List<GameAffixInstance> AffixList
    {
        get
        {
            if (EmptyAffix == null) {
                EmptyAffix = new List<GameAffixInstance>();
            }
            return EmptyAffix;
        }
    }

    Projection _Pj;
    public GameAI AI { get { if (_ai == null) { _ai = GetComponent<GameAI>(); } return _ai; } }
    public Projection Pj { get { if (_Pj == null) { _Pj = GetComponent<Projection>(); } return _Pj; } }
    public bool isSummon;

    /// <summary>
    /// 傷害卷積值
    /// </summary>
    protected float YeildDamage;

    protected bool isYeildSkillDamage = false;
    protected bool isIgnoringDefense = false;
    protected bool DmgDisplayYeild { get { return GameSetting.IsYeildDamage; } }



    [System.Serializable]
    public class AttributesDmgScale
    {
        public AttributeLabels AttributeTag;
        public float Scale;
    }

    public List<AttributesDmgScale> AttributesDmgScaleSetting = new List<AttributesDmgScale>();
    public bool Invincible = false;

    GameUnitValue _Value;
    /// <summary>
    /// Cached after the first GetComponent; without a GameUnitValue, Group is empty and isDead is
    /// true.
    /// </summary>
    public virtual GameUnitValue Value {
        get
        {
            if (_Value == null) {
                _Value = this.GetComponent<GameUnitValue>();
            }
            return _Value;
        }
    }
    public string Group {
        get {
            return Value != null ? Value.Group : string.Empty;
        }
    }

    public virtual bool isDead
    {
        get {
            if (Value == null) {
                return true;
            }
            else {
                return Value.isDead;
            }
        }
    }

    /// <summary>
    /// Fetched anew on every read, so states added at runtime are included.
    /// </summary>
    public virtual GameUnitState[] States
    {
        get
        {
            return this.GetComponents<GameUnitState>();
        }
    }

    /// <summary>
    /// A miss returns before any display, state, knockback or AI event. Invincible only zeroes the
    /// damage, so AttackHit still runs.
    /// </summary>
    public virtual void OnHit (HitInfo info)
    {
        if (Invincible) {
            info.damage = new Damage(0, 0);
        }
        
        DamageResult HurtIfno = Value.AttackHit(info);
        float dmg = HurtIfno.dmg;

        
        
        if (HurtIfno.isMiss == true) {

            return;
        }
        

        if (Value.HpNow <= 0)
            Die(info);

        if (DmgDisplayYeild == false) {
            DisplayDamage(dmg, transform.position, Color.white);
        }
        else {
            // The skill and defense-ignoring flags stay set until the next flush, so the summed
            // number can be colored.
            isYeildSkillDamage = isYeildSkillDamage || info.isSkill;
            isIgnoringDefense = isIgnoringDefense ||  info.IgnoringDefense>0;
            YeildDamage += dmg;
        }

        GameAI ai = GetComponent<GameAI>();

        if (Pj != null)
        {
            Pj.HitShake();
        }
        
        //可能不死
        //故不可放上方
        HandleState(info);
        KonkBack(info);

        // A death flushes the summed damage at once instead of waiting for the timer.
        if (ai != null) {
            if (Value.isDead) {
                if (DmgDisplayYeild == true) {
                    DisplayDamage();  // 強制出數字
                }
                ai.RemoveAllTSA();
                ai.OnForcedEvent("Die");

            }
            else {
                ai.OnForcedEvent("Hurt");
            }
        }

    }

    public virtual void OnCure(HitInfo info) {
        HandleState(info);
    }

    protected virtual void HandleState(HitInfo info)
    {
        if (Invincible) {
            return;
        }
        if (info.AttachState == null) {
            return;
        }
        // Goes on only when the roll is at most rate times factor, so 0.5 and 0.6 give a 0.3
        // chance. A null attacker also stops here, because its Value is the state's source.
        if (Random.Range(0f, 1f) > info.AttachStateRate*info.TriggerFactor) {
            return;
        }
        if (info.Who == null) {
            return;
        }
        info.AttachState.Attach(this, info.Who.Value);
    }

    /// <summary>
    /// Calling CancelInvoke first keeps only one pending call when this runs early. Skill damage
    /// shows yellow, which wins over the light blue for ignoring defense. With summing off it
    /// returns without rescheduling, so the loop restarts only on the next call, such as from
    /// OnEnable.
    /// </summary>
    public void DisplayDamage()
    {
        if (DmgDisplayYeild == false) {
            return;
        }
        CancelInvoke("DisplayDamage");
        if (YeildDamage > 0 && Invincible == false) {
            Color Text_Color = Color.white;

            if (isIgnoringDefense) {
                Text_Color = new Color(0.5f, 0.5f, 1f, 1f);
            }
            if (isYeildSkillDamage)
            {
                Text_Color = Color.yellow;
            }
            isYeildSkillDamage = false;
            isIgnoringDefense = false;


            DisplayDamage(YeildDamage, transform.position, Text_Color);            
            YeildDamage = 0;
        }
        Invoke("DisplayDamage", 0.4f);
        
    }





	/// <summary>
	/// Notifies the object's other scripts with an OnDie message, then each GameUnitState, then
	/// OnUnitDie.
	/// </summary>
	public virtual void Die(HitInfo info){
		this.SendMessage("OnDie", SendMessageOptions.DontRequireReceiver);
		GameUnitState[] states = GetComponents<GameUnitState>();
		foreach(GameUnitState state in states){
			state.OnUnitDead();
		}
        OnUnitDie.Main(info);
	}

    void OnEnable()
    {
        DisplayDamage();
    }
    void OnDisable()
    {
        CancelInvoke("DisplayDamage");
    }



    #region HolyMethod
    public static void DisplayDamage(float dmg, Vector3 pos, Color colo)
    {
        NumberDisplayer.Display(dmg, (pos + Vector3.up), colo);

    }
    #endregion

    #region static 
    /// <summary>
    /// Compares exact runtime types, so only objects whose type is exactly AllyUnit count as
    /// allies, and all others, subclasses included, count as enemies. Any other TargetType value
    /// gives an empty list. FindObjectsOfType returns active objects only.
    /// </summary>
    public static List<TargetableObject> GetTargetableObjects(TargetType target)
    {
        List<TargetableObject> re = new List<TargetableObject>();
        TargetableObject[] objs = GameObject.FindObjectsOfType<TargetableObject>();
        foreach (TargetableObject obj in objs) {
            if (target == TargetType.Ally) {
                if (obj.GetType() == typeof(AllyUnit)) {
                    re.Add(obj);
                }
            }
            else if (target == TargetType.Enemy) {
                if (obj.GetType() != typeof(AllyUnit)) {
                    re.Add(obj);
                }
            }
            else if (target == TargetType.All) {
                re.Add(obj);
            }  
        }
        return re;
    }
    #endregion

    protected void KonkBack(HitInfo info)
    {
        if (Invincible) {
            return;
        }
        // The sign of KonkBack sets the direction and resistance scales its size, floored at 0.
        // KonkBack 2 with resistance 0.25 gives power 1.5, and resistance of 1 or more ends the
        // knockback here.
        float dir = info.KonkBack>0 ? 1 : -1;
        float power = info.KonkBack*Mathf.Max(1 - Value.TotalResistantKonkBack, 0);
        if(power == 0) return;
        if(Pj == null) return;
        Vector3 dirvect = Vector3.right;
        float t = 0.3f;
        if (info.Who != null) {
            // Points away from the attacker along x only, normalized to 1 or -1.
            dirvect.x = (transform.position - info.Who.transform.position).x;
            dirvect.Normalize();
        }
        if (info.AbsoluteKonkBackDir == true) {
            dirvect.x = Mathf.Abs(power);
        }
        power = Mathf.Abs(power);
        // With t = 0.3 and power 1.5, the two values passed are 10 and about 33.3.
        Pj.AddForce(dirvect*dir, power*2 / t, power*2/t/t, t);
    }
    /// <summary>
    /// Acts only on a dead unit: it reactivates the object, restores full HP and resumes the AI.
    /// </summary>
    public virtual void Revive(TargetableObject who)
    {
        if (isDead == false) return;
        gameObject.SetActive(true);
        Value.HpNow = Value.HpMax;
        AI.Play();
    }


    Dictionary<int, Color> colors = new Dictionary<int, Color>();
    /// <summary>
    /// Each buff key holds one color, and setting a key again replaces it; the renderers are
    /// repainted on every change.
    /// </summary>
    public void DrawColor(int buffKey, Color color) {
        colors[buffKey] = color;
        DrawColor();
    }
    public void RemoveColor(int buffkey) {
        if (colors.ContainsKey(buffkey) == true) {
            colors.Remove(buffkey);
        }
        DrawColor();
    }

    /// <summary>
    /// 暫時只有上一個顏色或一個白色可用， 因為shader圖包模型後材質是同一個而已
    /// </summary>
    void DrawColor() {
        // Averages all registered colors with alpha 1: red and blue give (0.5, 0, 0.5), and no
        // colors give white.
        Color newColor = Color.white;
        if (colors.Count != 0) {
            float r = 0;
            float g = 0;
            float b = 0;
            foreach (Color a in colors.Values) {
                r += a.r;
                g += a.g;
                b += a.b;
            }
            float num = colors.Count;
            newColor = new Color(r / num, g / num, b / num, 1f);
        }

        Renderer[] renders = GetComponentsInChildren<Renderer>();
        foreach (Renderer a in renders) {
            // Renderers whose name contains "weapon" keep their color. Renderer.material gives
            // each renderer its own material instance.
            if (a.name.Contains("weapon")) {
                continue;
            }
            a.material.SetColor("Main Color", newColor);
            a.material.color = newColor;
        }
    }
}
