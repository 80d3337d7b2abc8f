/*
 * Toggles music or sound volume between 0 and 1 and greys the icon when muted.
 */
using UnityEngine;
using UnityEngine.UI;
public class MusicBtn : MonoBehaviour {
	public Image icon;
	public enum SelectType{
		Music,Sound
	}
	public SelectType tpye;

	public Color ColorEnable = Color.white;
	public Color ColorGray = Color.gray;

	float Volume{
		set{
			if(tpye == SelectType.Music){
				Music.Volume = value;
			}
			else{
				Sound.Volume = value;
			}
		}
		get{
			if(tpye == SelectType.Music){
				return Music.Volume;
			}
			else{
				return Sound.Volume;
			}
		}
	}

	void OnEnable(){
		DisplayBtn ();
	}

	public void BtnSetVolume(){
		// Any positive volume counts as on, so 0.3 toggles to 0 and the next press restores 1, not
		// 0.3.
		if (Volume > 0) {
			Volume = 0;
		} else {
			Volume = 1;
		}
		DisplayBtn ();
	}

	void DisplayBtn () {
		icon.color = Volume > 0 ? ColorEnable : ColorGray;
	}



}
