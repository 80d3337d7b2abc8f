/*
 * Static front end for the in-game HUD, backed by the single instance stored in Awake. Every
 * static method writes through Main, so none may be called before Awake has run. Each value is
 * written to both a text and its shadow so the two always match.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 遊戲內資訊管理
/// </summary>
public class GameInfo : MonoBehaviour
{
	static GameInfo Main;

	public Text BagItem, BagItem_Shadow;
	public Text Level, Level_Shadow;
	public Image StairIcon;
	public Sprite Stair_Icon_Hunting, Stair_Icon_Other;

	float CurrentDisplay = 0;

	static int ItemCount;

	public static void SetViewable(bool viewable)
	{
		Main.gameObject.SetActive(viewable);
	}

	public static void GetItem()
	{
		ItemCount++;
		// ItemCount is static, so it carries across scenes until Init sets it back to 0.
		Main.BagItem.text = Main.BagItem_Shadow.text = ItemCount.ToString();
	}
	public static void Init()
	{
		ItemCount = 0;
		Main.BagItem.text = Main.BagItem_Shadow.text = ItemCount.ToString();
	}


	public static void SetLevel(int level, bool isHunting)
	{
		// The stair icon's sprite is chosen by mode: the hunting sprite when isHunting is true,
		// otherwise the other sprite.
		Main.StairIcon.sprite = isHunting ? Main.Stair_Icon_Hunting : Main.Stair_Icon_Other;
		Main.Level.text = Main.Level_Shadow.text = level.ToString();
	}


	void Awake()
	{
		Main = this;
	}

	void Update()
	{
		CurrentDisplay = Mathf.Lerp(CurrentDisplay, MainData.GetMoney(), Time.deltaTime * 10f);
	}
}
