/*
 * Starts a stage through an altar, where the player picks a mission item instead of browsing
 * worlds. ItemSelectView calls OnItemSelect, which fills the map card and texts and plays
 * OpenDoorCoro. In that sequence the icon grows, fades out with particles, the item field shrinks,
 * the teleport door opens sideways and the stage info appears. Play runs DoPlay, which consumes
 * the item, fades the screen, waits about a second and starts the item's stage group. CloseDoor
 * plays the animation in reverse and reopens the item picker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_StageSelectAltar : UI_View_SupportGameGuide
{
    /// <summary>
    /// Null means no item is chosen, and Play ignores presses while it is null. It is cleared on
    /// enable and by CloseDoor.
    /// </summary>
    Data_ItemMission SelectItem;
    public Game game;

    public Text ItemName;
    public Text StageName;
    public Text StageInfoText;
    public UI_StageSelectAltarItemSelect ItemSelectView;
    public Image MapCard;
    public Image TeleCard1;
    public Image TeleCard2;
    public Image ItemIcon;
    public Image ItemIconStageInfo;
    public UI_Slider Slider;
    public ParticleSystem ItemEffect;
    public GameObject Teleport;
    public GameObject Black;
    public GameObject StageInfo;
    public GameObject PlayBtn;
    public RectTransform ItemField;

    Vector3 initPos;

    public void Play()
    {
        if (SelectItem == null)
        {
            return;
        }
        // Hiding the button keeps a second press from starting DoPlay again. OnEnable shows it
        // again.
        PlayBtn.SetActive(false);
        StartCoroutine(DoPlay());
    }
    
    protected override void OnEnable()
    {
        base.OnEnable();
        SelectItem = null;
        DisplayItem();
        initPos = Teleport.transform.position;
        Vector3 v = initPos;
        // The saved position is restored by OnDisable, the same way as on the stage select screen.
        v.z = -80;
        Teleport.transform.position = v;
        Black.SetActive(true);
        Teleport.SetActive(false);
        StageInfo.SetActive(false);
        PlayBtn.SetActive(true);
        ItemSelectView.Display(this);
        ItemField.localScale = Vector3.one;
        ItemIcon.enabled = false;
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        if (Teleport != null)
        {
            Teleport.transform.position = initPos;
            Black.SetActive(false);
        }
    }

    void DisplayItem()
    {
        bool isSelect = SelectItem != null;
        ItemIcon.gameObject.SetActive(isSelect);
        if (isSelect)
        {
            ItemIconStageInfo.sprite = ItemIcon.sprite = SelectItem.DisplayIcon;
        }
    }

    IEnumerator DoPlay()
    {
        StageGroup current = SelectItem.PlayStageGroup;
        // The item is consumed right away, before the fade and the one-second wait.
        SelectItem.Cost();
        Music.Play(current.Bgm, 0);
        ScreenEffect.FadeIn(1.0f);
        SetCameraEnable(false);
        for (float i = 0; i < 1.0f;)
        {
            yield return 0;
            i += Time.deltaTime;
        }

        GameTalkBubble.Clear();
        Street.SetEnable(false);
        game.GameStart(current, true);
        if (current.DemandItem != null)
        {
            // This cost is separate from SelectItem.Cost. It is charged after GameStart and only
            // if the group has its own demand item.
            ItemSystem.CostItem(current.DemandItem.ID, current.DemandItemCount);
        }
        Teleport.SetActive(false);
        StageInfo.SetActive(false);
        Hide();
    }

    public void OpenItemSelectView()
    {
        ItemSelectView.Display(this);
    }
    public void OpenStageInfo()
    {
    }


    public void OnItemSelect(Data_ItemMission item)
    {
        // A null pick reopens the item picker instead of changing the current selection.
        if (item == null)
        {
            ItemSelectView.Display(this);
            return;
        }
        SelectItem = item;
        MapCard.sprite = TeleCard1.sprite = TeleCard2.sprite = item.DisplayMapCard;
        ItemName.text = item.ItemName; ;
        StageName.text = item.MapName;
        StageInfoText.text = item.MapInfo;

        var size = StageInfoText.rectTransform.sizeDelta;
        size.y = StageInfoText.preferredHeight;
        StageInfoText.rectTransform.sizeDelta = size;
        Slider.LoadSubs(size.y);

        DisplayItem();
        StartCoroutine(OpenDoorCoro());
    }

    public void CloseDoor()
    {
        SelectItem = null;
        DisplayItem();
        StartCoroutine(CloseDoorCoro());
    }


    IEnumerator OpenDoorCoro()
    {
        ItemIcon.enabled = true;
        ItemIcon.rectTransform.localScale = Vector3.zero;
        // A duration of 0 restores full alpha immediately, because the previous run left the icon
        // faded to 0.
        ItemIcon.CrossFadeAlpha(1, 0, false);
        for (float i = 0; i < 0.5f;)
        {
            // The scale grows from 0 to 1 over 0.5 s, so i = 0.25 gives a scale of 0.5.
            ItemIcon.rectTransform.localScale = Vector3.one * (i / 0.5f);
            yield return 0;
            i += Time.deltaTime;
        }
        // The loop exits once i reaches 0.5 without drawing that frame, so the final scale is set
        // exactly here.
        ItemIcon.rectTransform.localScale = Vector3.one;
        ItemIcon.CrossFadeAlpha(0, 0.5f, false);

        ItemEffect.Play();
        for (float i = 0; i < 0.5f;)
        {
            yield return 0;
            i += Time.deltaTime;
        }
        ItemIcon.enabled = false;

        for (float i = 0; i < 0.5f;)
        {
            ItemField.transform.localScale = Vector3.one * (1 - i / 0.5f);
            yield return 0;
            i += Time.deltaTime;
        }
        ItemField.transform.localScale = Vector3.zero;

        Teleport.SetActive(true);
        float openTime = 0.5f;
        for (float i = 0; i < openTime;)
        {
            // Only x is scaled, so the door opens sideways from a thin line to full width.
            Teleport.transform.localScale = new Vector3(i / openTime, 1, 1);
            yield return 0;
            i += Time.deltaTime;
        }
        Teleport.transform.localScale = Vector3.one;
        // The view pauses for half a second with the door open before the stage info appears.
        for (float i = 0; i < 0.5f;)
        {
            yield return 0;
            i += Time.deltaTime;
        }
        StageInfo.SetActive(true);
    }
    IEnumerator CloseDoorCoro()
    {
        // The info is hidden first, then the door closes and the item field grows back, reversing
        // the opening sequence.
        StageInfo.SetActive(false);
        float closeTime = 0.5f;
        for (float i = 0; i < closeTime;)
        {
            Teleport.transform.localScale = new Vector3(1 - i / closeTime, 1, 1);
            yield return 0;
            i += Time.deltaTime;
        }

        Teleport.transform.localScale = Vector3.zero;
        Teleport.SetActive(false);

        for (float i = 0; i < 0.5f;)
        {
            ItemField.transform.localScale = Vector3.one * (i / 0.5f);
            yield return 0;
            i += Time.deltaTime;
        }
        ItemField.transform.localScale = Vector3.one;

        // After closing, the picker opens again so the player can choose a different item.
        ItemSelectView.Display(this);
    }

}
