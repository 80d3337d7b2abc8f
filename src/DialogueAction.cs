/*
 * Drama sets up a scripted scene: Init loads its story text, adds a DramaActor to each ally,
 * gathers the DramaAction children and places each child actor by its StartPos, while End parks
 * the actors and fires EndConsoleEvent if it is set. Each DramaAction finds its Drama two parents
 * up.
 */
using UnityEngine;
using System.Collections;

public class Drama:MonoBehaviour{
	public DramaAction[] Actions;
	public TextAsset ScriptFile;
	public bool isPlay;
	public bool isEndWinTheGame;
	public int PlayBeginerGuideKey=0;
	public string EndConsoleEvent = string.Empty;

	public IEnumerator Init(){

		yield return StartCoroutine( Language.LoadStoryText( ScriptFile.name, this));

		foreach(var i in Allys.Units){
			DramaActor actor = i.gameObject.AddComponent<DramaActor> ();
			actor.Init ();
		}

		Actions = GetComponentsInChildren<DramaAction> ();
		yield return 0;

		foreach(var i in GetComponentsInChildren<DramaActor>()){
			var pos = (Vector2)StageCamera.main.transform.position - ViewInfo.ScreenWorldSize/2;
			var x   = pos.x + ViewInfo.ScreenWorldSize.x * i.StartPos.x;
			// StartPos.y maps 0..1 onto heights 2..view height, with no camera offset; e.g. view
			// height 10 and StartPos.y 0.5 give y 6.
			var y   = 2 + ( ViewInfo.ScreenWorldSize.y - 2) *i.StartPos.y;
			i.transform.position = new Vector3( x , y ,-6);
			i.Init ();
			yield return 0;
		}
	}

	public void End(){
		foreach(var i in GetComponentsInChildren<DramaActor>()){
			i.transform.position = new Vector3(-5,0);
		}
		if(EndConsoleEvent.Length>0){
			EventConsole.CallEvent (EndConsoleEvent);
		}
	}
}


public class DramaAction:MonoBehaviour{
	public virtual IEnumerator Action(){ yield return 0; }
	public virtual float TimeLength{get{return 0;}}
	public virtual bool Skipable{get{return true;}}

	public Drama MainDrama{get{
			return transform.parent.parent.GetComponent<Drama>();
		}}
}
