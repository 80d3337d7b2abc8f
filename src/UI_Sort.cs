/*
 * Shows or hides the mail, package, gift and new-mail buttons based on login, gift box, mission
 * and mail state. It then lays out the visible children in a row, spaced by diff. DrawButton lets
 * other code redraw through the static main, which is set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using ProtocolObject;

public class UI_Sort : MonoBehaviour 
{
    static UI_Sort main;
    public GameObject Btn_UnlockPass;
    public GameObject Btn_RigMail;
    public GameObject Btn_GetGift;
    public GameObject Btn_GetMail;
    public Mission UnlockMailMission;


    /// <summary>
    /// Step between consecutive visible children, so the third visible child sits at 2 * diff.
    /// </summary>
    public Vector2 diff;
    int cnt = 0;
    void OnEnable()
    {
        // cnt holds the visible-child count from the last layout. Resetting it makes Draw lay out
        // again unless no child is active.
        cnt = 0;
        Draw();
    }

    public static void DrawButton()
    {
        if (main != null)
        {
            main.Draw();
        }
    }

    void Awake()
    {
        main = this;
    }

    void Draw()
    {
        Btn_RigMail.SetActive(isDisplayMailBtn);
        Btn_UnlockPass.SetActive(isVersionPackaTip); 
        Btn_GetGift.SetActive(isDisplayGift);
        Btn_GetMail.SetActive(isDisplayNewMail);
        Sort();
    }

    public bool isDisplayMailBtn
    {
        get
        {
            return HeroG_Server.isLogin && !HeroG_Server.isReallyMail;
        }
    }

    public bool isVersionPackaTip
    {
        get
        {
            // An owned pass gift for that package suppresses the tip.
            if (GiftBoxSystem.HasPassGift("HeroG_Package00"))
                return false;
            return MissionSystem.isVersionPackaTip;
        }
    }

    public bool isDisplayGift
    {
        get
        {
            return HeroG_Server.isLogin && GiftBoxSystem.HasGift && UnlockMailMission.isComplete;
        }
    }

    public bool isDisplayNewMail
    {
        get
        {
            return MailBoxSystem.AnyMailIsNew && UnlockMailMission.isComplete;
        }
    }

    void Sort()
    {
        int activeobjs = 0;
        for (int j = 0; j < transform.childCount; j++)
        {
            if (transform.GetChild(j).gameObject.activeInHierarchy)
            {
                activeobjs++;
            }
        }
        // Layout is skipped when the active count matches the last one.
        if (cnt != activeobjs)
        {
            cnt = activeobjs;
            // i counts only the active children, so the hidden ones leave no gaps.
            int i = 0;
            for (int j = 0; j < transform.childCount; j++)
            {
                if (transform.GetChild(j).gameObject.activeInHierarchy)
                {
                    ((RectTransform)transform.GetChild(j)).anchoredPosition = diff * i;
                    i++;
                }
            }
        }
    }
}
