/*
 * Shows its guide book automatically on the first enable only, tracked per object name in
 * PlayerPrefs; DisplayGuide reopens it on demand.
 */
using UnityEngine;
public class UI_View_SupportGameGuide : UI_View {
	public UI_GameGuideDataBook Book;
	string PrefKey{
		get{return "HeroG_GameGuide:"+name;}
	}
	protected override void OnEnable(){
		base.OnEnable();
		if(PlayerPrefs.GetInt(PrefKey,0)==0){
			PlayerPrefs.SetInt(PrefKey,1);
			DisplayGuide();
		}
	}
	public void DisplayGuide(){
		UI_GameGuide.DisplayGameGuide(Book,false);
	}
}
