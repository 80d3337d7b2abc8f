/*
 * Switches between child scenes behind a fade. The static Goto forwards to the instance stored in
 * Start. Its coroutine blocks touch, fades in and closes the UI. It then preloads the target scene
 * while the loading object is shown and waits for any login process to finish. Finally it swaps
 * the active scene, restores the earlier touch state and fades out. isGoingScene stays true for
 * the whole transition.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
public class GameSceneManager : MonoBehaviour {
	static GameSceneManager main;
	public GameScene MainScene;
	public GameObject loadingObject;

	GameScene Current;
	static float fadeTime=0.5f;
	void Start () {
		main=this;
		Current=MainScene;
	}

	static bool _isGoing=false;
	public static bool isGoingScene{
		get{return _isGoing;}
	}
	public static void Goto(GameScene scene){
		main.GotoScene(scene);
	}

	public void GotoScene(GameScene scene){
		// A scene that is not a child of this object is ignored, and no transition starts.
		foreach(var i in GetComponentsInChildren<GameScene>(true)){
			if(i==scene){
				StartCoroutine(GotoSceneCoro(i));
				break;
			}
		}
	}
	IEnumerator GotoSceneCoro(GameScene scene){
		_isGoing=true;
		GameTalkBubble.Clear();
		
		bool touchTemp=ViewTouch.isTouchable;
		ViewTouch.isTouchable=false;
		
		ScreenEffect.FadeIn(fadeTime);
		UI_Manager.CloseUI();
		for(float i=0;i<fadeTime;i+=Time.deltaTime){
			yield return 0;
		}
		
		loadingObject.SetActive(true);
		yield return StartCoroutine(scene.Loading());
		while(HeroG_Server.isRuningLoginProcess){
			yield return 0;
		}
		loadingObject.SetActive(false);
		
		if(Current!=null)Current.SetEnable(false);
		Current=scene;
		scene.SetEnable(true);
		
		ViewTouch.isTouchable=touchTemp;
		
		ScreenEffect.FadeOut(fadeTime);
		for(float i=0;i<fadeTime;i+=Time.deltaTime){
			yield return 0;
		}
		_isGoing=false;
	}
}
