/*
 * Terms screen. On enable it fills the text from the TextAsset, sets its height to the preferred
 * height and passes that height to the slider. Agree stores 1 under "HeroG_UserTerms" and hides;
 * Disagree quits the application.
 */
using UnityEngine;
using UnityEngine.UI;


public class UI_ServerUserTerms : UI_View
{
	public Text UserTermsText;
	public UI_Slider ViewSlider;
	public TextAsset Data;



	protected override void OnEnable()
	{
		base.OnEnable();

		UserTermsText.text = Data.text;
		Vector2 size = UserTermsText.rectTransform.sizeDelta;
		size.y = UserTermsText.preferredHeight;
		UserTermsText.rectTransform.sizeDelta = size;
		ViewSlider.LoadSubs(size.y);
	}


	public void Btn_Agree()
	{
		PlayerPrefs.SetInt("HeroG_UserTerms", 1);
		Hide();
	}
	public void Btn_Disagree()
	{
		Application.Quit();
	}

}
