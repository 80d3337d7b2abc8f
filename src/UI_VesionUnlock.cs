/*
 * Unlock prompt. GetText is called for text 10202 with "@" and indexes 0 and 1, and the player's
 * name in yellow is placed between the two results. Buy returns to the previous view, tells the
 * shop which good to show and moves the street to the store.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 解除限制
/// </summary>
public class UI_VesionUnlock : UI_View
{
	public Text GodName;
	public ViewerStreet mainStreet;
	public UI_HeroG_Store Shop;
	public UI_HeroG_StoreGood DisplayGood;


	protected override void OnEnable()
	{
		base.OnEnable();
		GodName.text = Language.GetText(10202, "@", 0) + RichText.Color(MainData.PlayerName, RichTextColor.yellow) + Language.GetText(10202, "@", 1);
	}

	public void Buy()
	{
		BackPev();
		Shop.SetOpenDisplay(DisplayGood);
		mainStreet.Goto(BuildingType.HeroG_Store);
	}
}
