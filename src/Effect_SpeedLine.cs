/*
 * Screen-wide speed lines. On enable it clones Assets Count times under the same parent, placing
 * each clone at a random point of the UI view with its own alpha, width and speed. Update scrolls
 * the lines left and wraps each one back to the right edge. Disabling destroys the clones, so each
 * enable builds a new set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Effect_SpeedLine : MonoBehaviour {
	public Image Assets;
	public int Count = 40;
	public MaxMin Speed = new MaxMin();
	public MaxMin Alpha = new MaxMin();
	public MaxMin Width = new MaxMin();
	List<Image> imgLs=new List<Image>();
	void OnEnable () {
		for(int i = 0;i<Count;i++){
			GameObject ins = Instantiate (Assets.gameObject) as GameObject;
			RectTransform tr = ins.GetComponent<RectTransform> ();
			Image img = ins.GetComponent<Image> ();
			tr.SetParent (Assets.transform.parent);
			// The speed is stored in localScale.z, scaled by the asset width: width 100 and speed
			// 3 give 300 units per second in Update.
			tr.localScale = new Vector3(1,1,tr.sizeDelta.x*Speed.GetValue());
			float x = ViewInfo.UiViewScale.x*Random.Range (0f,1f);
			float y = ViewInfo.UiViewScale.y*Random.Range (0f,1f);
			tr.anchoredPosition3D = new Vector3(x,y,0);
			// A zero duration sets the alpha at once.
			img.CrossFadeAlpha(Alpha.GetValue(),0,true);
			tr.sizeDelta = new Vector2(Width.GetValue(),tr.sizeDelta.y);
			imgLs.Add(img);
			img.gameObject.SetActive(true);
		}
	}
	void Update () {
		for (int i = 0; i < imgLs.Count; i++) {
			Image img = imgLs[i];
			RectTransform tr = img.rectTransform;
			// Uses unscaled time, so the lines keep moving when Time.timeScale is 0.
			tr.anchoredPosition += Vector2.left*tr.localScale.z*Time.unscaledDeltaTime;
			// Wraps once the right end has passed x 0. The line comes back at the view's right
			// edge at a random height.
			if(tr.anchoredPosition.x+tr.sizeDelta.x<0){
			tr.anchoredPosition = new Vector2(ViewInfo.UiViewScale.x,ViewInfo.UiViewScale.y*Random.Range (0f,1f));
			}
		}
	}
	void OnDisable () {
		for (int i = 0; i < imgLs.Count; i++) {
			Image img = imgLs[i];
			Destroy(img.gameObject);
		}
		imgLs.Clear (); 
	}
}
