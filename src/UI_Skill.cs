/*
 * Skill button. SetSkill binds a skill and the caster's values and derives the cooldown and mana
 * cost. BtnDown casts through ManaSystem and Skill.DoSkill when isUseable allows it. Update
 * refreshes the cooldown fill and icon tint, and also watches for a long press that shows the
 * skill info. Cooldown is tracked as currentTime climbing to CdTime, so the skill is ready when
 * the two are equal.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Data;

public class UI_Skill : MonoBehaviour
{
    float currentTime = 0;
    public float CdTime;
    public float CostMana;
    /// <summary>
    /// The mana actually charged: CostMana after the caster's mana reduction, clamped to 0..1.
    /// </summary>
    float OutMana;
    public Data_Skill Skill;
    public Image ImageCd;
    public Image ImageIcon;
    public GameUnitValue Value;
    /// <summary>
    /// Unscaled seconds that the pointer has been held over the button.
    /// </summary>
    float TouchTime = 0;
    RectTransform trs;
    bool isDisplayInfo = false;

    void Start()
    {
        trs = GetComponent<RectTransform>();
    }

    public void BtnDown()
    {
        // Nothing is cast while a skill info panel is shown or skills are locked.
        if (SkillSystem.isDisplaySkillInfo)
            return;

        if (SkillSystem.SkillLock)
            return;

        if (!isUseable)
            return;
        SkillSystem.SkillInfo_Hide();
        // The skill is cast and the cooldown restarted only when Cost returns true.
        if (ManaSystem.Cost(OutMana))
        {
            Sound.Play("SkillCast");
            Skill.DoSkill(Value);
            // Cooldown is counted down as currentTime rising back to CdTime. It starts at CdTime
            // times the unit's cooldown reduction (and the troops' one for other teams), so with no
            // reduction the whole CdTime is waited; a skill without a team starts ready.
            currentTime = CdTime;
            if ((Value != null) && (Value.Team != null))
            {
                currentTime = currentTime * Value.TotalSkillCD;
                if (Value.Team.type != AllyTeamType.Hero)
                {
                    currentTime = currentTime * PlayerValue.CDr_Troops;
                }
            }
        }
    }

    public void SetSkill(Data_Skill skill,GameUnitValue val)
    {
        Skill = skill;
        Value = val;
        ImageIcon.sprite = Skill.SkillIcon;
        // Starts ready, because currentTime equals CdTime.
        currentTime = CdTime = Skill.CdTime;
        // The jump skill costs 1.5 times as much when the hero has a dash, so 0.2 becomes 0.3.
        if (skill.name == "Skill_Jump" && MainData.Hero.GetDash()>0)
        {
            CostMana = Skill.CostMana*1.5f;
        }
        else
        {
            CostMana = Skill.CostMana;
        }
        // A zero cooldown hides the cooldown overlay.
        if (CdTime == 0)
        {
            ImageCd.enabled = false;
        }
        ImageCd.fillAmount = 0;
        OutMana = CostMana;
        if (Value != null)
        {
            // The reduction scales the cost: 0.4 with a 0.25 reduction gives 0.3, and results
            // outside 0..1 are clamped.
            OutMana = Mathf.Clamp(OutMana * (1f - Value.TotalManaReduce), 0f, 1f);
        }
    }

    void Update()
    {
        UpdateSkill();
        UpdateTouchInfo();
    }

    private void UpdateSkill()
    {
        // Cooldown and icon stay frozen while Game.isAnimationPlaying is set.
        if (!Game.isAnimationPlaying)
        {
            bool useableData = isUseable;
            currentTime = Mathf.Min(currentTime + Time.deltaTime, CdTime);
            // The fill updates only while cooling down, and skipping the ready case also avoids
            // dividing by a zero CdTime.
            if (currentTime != CdTime)
            {
                ImageCd.fillAmount = 1 - currentTime / CdTime;
            }
            if (Value != null && Value.isDead)
            {
                ImageCd.enabled = false;
                // A dead caster shows the dead texture in place of the skill icon.
                ImageIcon.sprite = SkillSystem.Main.DeadTexture;
                ImageIcon.color = Color.white;
            }
            else
            {
                ImageCd.enabled = ImageIcon.enabled;
                ImageIcon.sprite = Skill.SkillIcon;
                if (useableData)
                {
                    // The enable sound plays when the tint changes back to white, which is when
                    // the skill becomes usable.
                    if (ImageIcon.color != Color.white)
                        Sound.Play("SkillEnable");
                    ImageIcon.color = Color.white;
                }
                else
                {
                    ImageIcon.color = Color.gray * 0.5f;
                }
            }
        }
    }

    void UpdateTouchInfo()
    {
        if (!ImageIcon.enabled)
            return;

        if (Input.GetMouseButton(0))
        {
            if (isMouseIn())
            {
                TouchTime += Time.unscaledDeltaTime;
                // After more than one second of holding inside the button, the info is shown once.
                // Moving out or releasing resets the timer and hides the info.
                if (TouchTime > 1f && !isDisplayInfo)
                {
                    isDisplayInfo = true;
                    SkillSystem.SkillInfo_Display(Skill);
                }
            }
            else
            {
                TouchTime = 0;
                if (isDisplayInfo)
                {
                    SkillSystem.SkillInfo_Hide();
                }
                isDisplayInfo = false;
            }
        }
        else
        {
            TouchTime = 0;
            if (isDisplayInfo)
            {
                SkillSystem.SkillInfo_Hide();
            }
            isDisplayInfo = false;
        }
    }

	void OnDisable()
    {
        // Hides an info panel this button opened, so the panel does not stay up after the button
        // is disabled.
        if (isDisplayInfo)
        {
            SkillSystem.SkillInfo_Hide();
            isDisplayInfo = false;
        }
    }

    bool isUseable
    {
        get
        {
            if (SkillSystem.SkillLock)
                return false;

            // Intact-team skills need at least three members in the team.
            if (Skill.isCastByIntactTeam && Value.Team.Count<3)
                return false;

            // Requires a finished cooldown and enough mana.
            if (currentTime != CdTime || ManaSystem.Mana < OutMana)
                return false;

            if (Value != null)
            {
                float compression = 0;
                // Takes the largest CompressionTimeScale among living units. If none is above
                // zero, for example when all are dead, the skill cannot be used.
                for (int i = 0; i < Value.Team.Units.Count; i++)
                {
                    AllyUnit unit = Value.Team.Units[i];
                    if (unit.isDead)
                        continue;

                    compression = Mathf.Max(unit.AI.CompressionTimeScale, compression);
                }

                if (compression == 0)
                    return false;
            }
            return true;
        }
    }

    public bool isMouseIn()
    {
        // Tests the mouse position against the button's rect through StageCamera.Cam.
        return RectTransformUtility.RectangleContainsScreenPoint(trs, Input.mousePosition, StageCamera.Cam);
    }
}
