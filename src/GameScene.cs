/*
 * Runs one switchable scene. Enabling it passes the floor width to the stage and the camera, and
 * shows its UI 0.1 seconds later. Each late frame, the camera handles touch (only while touch is
 * on) before the layer manager positions its layers. Loading preloads every child UnitSkin one
 * frame apart, then waits until blending ends.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
public class GameScene : MonoBehaviour {
	public SceneLayer MainFloor;
	public UI_View DisplayUI;
	StageScene SceneLayerManager;
	public StreetCamera StreetCam;

	bool TouchSW=true;
	public bool isTouchable{
		get{return TouchSW;}
	}
	public float StageWidth{
		get{return MainFloor.size.x;}
	}
	void Awake(){
		SceneLayerManager=GetComponent<StageScene>();
	}
	protected virtual void OnEnable(){
		StageScene.Width=StageWidth;
		StreetCam.enabled=true;
		StreetCam.SetMaxWidth(StageWidth);
		StartCoroutine(OpenCoro());
	}
	IEnumerator OpenCoro(){
		yield return new WaitForSeconds(0.1f);
		if(DisplayUI!=null)DisplayUI.Display();
	}
	protected virtual void OnDisable(){
		if(StreetCam!=null)StreetCam.enabled=false;
	}
	void LateUpdate () {
		if(TouchSW)StreetCam.TouchUpdate();
		SceneLayerManager.Locate();
	}

	public IEnumerator Loading(){
		foreach(var i in GetComponentsInChildren<UnitSkin>(true)){
			i.PreLoad();
			yield return 0;
		}
		while(Blender2D.isBlending){yield return 0;}
	}
	public void SetEnable(bool enable){
		// Deactivating the scene also switches touch off, so touch works again only when the scene
		// is re-enabled through this method.
		TouchSW=enable;
		gameObject.SetActive(enable);
	}
	public void SetTouchable(bool active){
		TouchSW=active;
		StreetCam.CurrentPos(Input.mousePosition);
	}
}
