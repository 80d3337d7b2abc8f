/*
 * Pulses the alpha of an attached Image, SpriteRenderer or both, starting from the colors captured
 * in Start. It uses unscaled time, so it keeps running when timeScale is zero.
 */
using UnityEngine;
using UnityEngine.UI;
public class UI_WaveColor : MonoBehaviour {
	public float waveScale=0.1f;
	public float waveSpeed=2;
	Color initColor_img;
	Color initColor_spr;
	public bool isSwitch=false;
	Image img;
	SpriteRenderer spr;
	void Start () {
		img=GetComponent<Image>();
		if(img!=null){
			initColor_img=img.color;
		}
		spr=GetComponent<SpriteRenderer>();
		if(spr!=null){
			initColor_spr=spr.color;
		}
	}
	
	void Update () {
		if(img!=null){
			UpdateImg();
		}
		if(spr!=null){
			UpdateSprite();
		}
	}

	void UpdateImg(){
		float scale=Mathf.Sin(Time.unscaledTime*waveSpeed*Mathf.PI);
		// Maps the sine from the range -1..1 to 0..waveScale. With waveScale 0.1 and alpha 1,
		// smooth mode dips alpha to 0.9 at most. Switch mode needs alpha times scale above 0.5, so
		// with these values it stays at 0.
		scale=(scale+1)/2*waveScale;
		Color c=initColor_img;
		if(isSwitch){
			c.a=(c.a*scale>0.5f)?1:0;
		}else{
			c.a=initColor_img.a-c.a*scale;
		}
		img.color=c;
	}
	void UpdateSprite(){
		float scale=Mathf.Sin(Time.unscaledTime*waveSpeed*Mathf.PI);
		scale=(scale+1)/2*waveScale;
		Color c=initColor_spr;
		if(isSwitch){
			c.a=(c.a*scale>0.5f)?1:0;
		}else{
			c.a=initColor_spr.a-c.a*scale;
		}
		spr.color=c;
	}
}
