/*
 * Manages on-screen skill buttons. The scene singleton clones a template object for each added
 * skill, keeps the clones in a static list, and lays them out along one side of the skill area,
 * mirrored when flipped. LoadSkills copies skill definitions into a static catalog, which Add by
 * name then searches. Remove deletes the button bound to a given team. The class also shows and
 * hides a skill info panel and toggles its images. Awake must have set Main before any static
 * member is used.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SkillSystem : MonoBehaviour
{
    public static SkillSystem Main;
    public GameObject Asset;
    public Animator JumpTip;
    public RectTransform SkillArea;
    public GameObject SkillInfo_GameObject;
    public Text SkillInfo_Text;
    public static bool isDisplaySkillInfo {
        // Reads the panel's active flag, so it reflects the last SkillInfo_Display or
        // SkillInfo_Hide call.
        get { return  Main.SkillInfo_GameObject.activeSelf; }
    }

    public List<Data_Skill> LoadFields = new List<Data_Skill>();

    static List<Data_Skill> SkillData = new List<Data_Skill>();
    public static void LoadSkills()
    {
        // Appends without clearing, so a second call duplicates every entry.
        foreach (var f in Main.LoadFields)
            SkillData.Add(f);
    }

    void Awake()
    {
        Main = this;
    }
    void PlayJumpTip()
    {
        JumpTip.Play("DisplayShowJump");
    }
    public void Add(Data_Skill skill,GameUnitValue val)
    {
        CreateNewSkill(skill,val);
        Locate();
    }

    static bool isFlip;
    public static void SetUIFlip(bool flip)
    {
        isFlip = flip;
    }

    public static List<UI_Skill> Skills = new List<UI_Skill>();

    public static void SkillInfo_Display(Data_Skill skill)
    {
        Main.SkillInfo_GameObject.SetActive(true);
        Main.SkillInfo_GameObject.GetComponent<Image>().enabled = true;
        Main.SkillInfo_Text.text = skill.Info;
    }
    public static void SkillInfo_Hide()
    {
        Main.SkillInfo_GameObject.SetActive(false);
    }
    void OnDisable()
    {
        SkillInfo_Hide();
    }

    public void Add(string skill)
    {
        // Matches on the asset name and stops at the first match. An unknown name adds nothing.
        foreach (var list in SkillData)
            if (list.name == skill)
            {
                Add(list,null);
                return;
            }
    }
    public void Remove(AllyTeam team)
    {
        UI_Skill match = null;
        // If several buttons hold the same team, the last one found is removed.
        foreach (var s in Skills)
            if (s.Value == team)
                match = s;
        if (match != null)
        {
            Destroy(match.gameObject);
            Skills.Remove(match);
            Locate();
        }
    }

    UI_Skill CreateNewSkill(Data_Skill data,GameUnitValue val)
    {
        GameObject newSkill = Instantiate(Asset.gameObject);
        newSkill.SetActive(true);
        // Clones sit next to the template under its parent, so they share its layout space.
        newSkill.transform.SetParent(Asset.transform.parent);
        UI_Skill skillSetter = newSkill.GetComponent<UI_Skill>();
        skillSetter.SetSkill(data,val);
        Skills.Add(skillSetter);

        return skillSetter;
    }
    static void Locate()
    {
        int UIIndex = 1;
        Vector2 AreaPos = Main.SkillArea.anchoredPosition;
        // The whole area is placed 160 units right of its anchor, or 160 left when flipped.
        AreaPos.x = isFlip ? -160f : 160f;
        Main.SkillArea.anchoredPosition = AreaPos;
        foreach (var s in Skills)
        {
            var rect = s.GetComponent<RectTransform>();
            if (isFlip)
            {
                // Anchor x is 0.1833*i - 0.05, giving 0.133, 0.317 and 0.5 for the first three
                // buttons. The unflipped branch mirrors this to 1 minus that value, e.g. 0.867 for
                // the first button.
                rect.anchorMin = rect.anchorMax = new Vector2(0.183333334f * UIIndex - 0.05f, 0.5f);
            }
            else
            {
                rect.anchorMin = rect.anchorMax = new Vector2(1 - (0.183333334f * UIIndex - 0.05f), 0.5f);
            }
            // Zeroing the offset leaves placement to the anchor alone.
            rect.anchoredPosition3D = Vector2.zero;
            UIIndex++;
        }
    }
    void ShowSkillBtn()
    {
        Sound.Play("SkillShow");
    }
    void HideSkillBtn()
    {
        Sound.Play("SkillMiss");
    }
    public Sprite DeadTexture;


    public static void Clear()
    {
        foreach (var s in Skills)
            Destroy(s.gameObject);
       
        Skills.Clear();
    }
    public Canvas Parent;

    public static bool SkillLock = false;
    public static void SetViewable(bool viewable)
    {
        // Only active child Image components are found, since GetComponentsInChildren skips
        // inactive ones by default.
        foreach (var r in Main.GetComponentsInChildren<Image>())
            r.enabled = viewable;
        if (viewable)
        {
            Main.Parent.enabled = Main.Parent.GetComponent<UnityEngine.UI.CanvasScaler>().enabled = true;
            foreach (var r in Main.GetComponentsInChildren<Animator>())
            {
                // Turning each animator's object off and on restarts its animation from the
                // default state.
                r.gameObject.SetActive(false);
                r.gameObject.SetActive(true);
            }
        }
    }
    public static void Data_LoadFidles()
    {
        SkillSystem skill = FindObjectOfType<SkillSystem>();
        // Replaces LoadFields with every Data_Skill asset under Resources/GameData/Skills.
        skill.LoadFields = new List<Data_Skill>(Resources.LoadAll<Data_Skill>("GameData/Skills"));
    }
}
