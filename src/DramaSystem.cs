/*
 * Runs one cutscene at a time. Play clones a Drama prefab, freezes battle AI, the camera and touch
 * (or hides the home street), turns on the movie effect and starts PlayDrama. PlayDrama clears
 * battle effects, fades in the DeadHero and DeadUnit actors when those deaths apply, and runs the
 * Drama's actions in order. It then calls Stop, which restores input, camera, UI and street state
 * and applies the Drama's end flags. Static state ties these together, so Start must have set main
 * before any static call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DramaSystem : MonoBehaviour
{

	public Drama TestDrama;

	public DramaActor _DeadHero;
	public DramaActor _DeadUnit;

	public static DramaActor DeadHero{
		get{
			return main._DeadHero;
		}
	}

	public static DramaActor DeadUnit{
		get{
			return main._DeadUnit;
		}
	}

	public static DramaActor HomeHero;

	static DramaSystem main;
	static Drama CurrentInstance;

	/// <summary>
	/// Non-skippable actions met while skipping; they run together after the main loop.
	/// </summary>
	static List<DramaAction> SkipPlayAction = new List<DramaAction>();

	static bool _isplaying = false;
	/// <summary>
	/// Tracks whether the movie effect is on, so only the first of PlayDrama's end or Stop turns it
	/// off.
	/// </summary>
	static bool isBlack = false;

	/// <summary>
	/// Set by the skip button. Later skippable actions are dropped, and Stop resets the flag.
	/// </summary>
	public static bool isSkip = false;

	public static bool isPlayng{
		get{
			return _isplaying;
		}
	}

	public static Drama PlayAtHome;

	public static void Test()
	{
		if (isPlayng) {
			Stop();
		}else{
			if(main.TestDrama != null)
				Play (main.TestDrama);
		}
	}

	void Start()
	{
		main = this;
		_DeadHero.Init ();
		_DeadUnit.Init ();
	}

	public ViewerStreet Street;

	public GameObject SkipUI;

	public void Skip_Mono(){
		SkipUI.SetActive (false);
		isSkip = true;
	}

	IEnumerator PlayDrama()
	{
		if (Game.isGameStart) {
			JumpSystem.Cancel ();
			FallingSystem.Cancel ();
			ExplosionBase.ClearAll ();
			AttackProjection.ClearAll ();
			Game.main.DisplayBattleUI (false);
		}

		SkipPlayAction.Clear ();
		_isplaying = true;
		// Parks the dead actors at a fixed offset from the camera, at z -9.9, until they are
		// needed.
		Vector3 DeadUnitPos = StageCamera.main.transform.position + new Vector3 (-9, -2.5f, 0);
		DeadUnitPos.z = -9.9f;

		if (Game.isGameStart) {
			foreach(AllyUnit a in Allys.Units){
				a.GetComponent<Projection> ().CancelForce();
			}
		}
		else {
			// Outside battle, the home hero gets a DramaActor, is hidden, is moved to layer 0 and
			// is parked. Stop later destroys this hero GameObject.
			AllyUnit Hero = MainData.Hero.GetUnit();
			HomeHero = Hero.gameObject.AddComponent<DramaActor>();

			HomeHero.Init();
			HomeHero.SetDisplay(false);

			foreach(Transform t in Hero.GetComponentsInChildren<Transform>())
			{
				t.gameObject.layer = 0;
			}
			Hero.transform.position = DeadUnitPos;
		}

		DeadHero.transform.position = DeadUnit.transform.position = DeadUnitPos;

		// Waits 0.5 s, matching the 0.5 s movie effect started in Play. It waits 0.5 s more if a
		// dead actor is fading in, then another 0.25 s.
		for (float i = 0; i < 0.5f; i+=Time.deltaTime) {
			yield return 0;
		}

		if (DeadUnitInScene()) {
			for (float i = 0; i < 0.5f; i+=Time.deltaTime) {
				yield return 0;
			}
		}

		for (float i = 0; i < 0.25f; i+=Time.deltaTime) {
			yield return 0;
		}

		if (CurrentInstance != null) {
			if (HomeHero != null) {
				HomeHero.SetDisplay (true);	
			}

			// Drama.Init finishes before the skip button appears and before any action starts.
			yield return StartCoroutine(CurrentInstance.Init ());

			main.SkipUI.SetActive(true);
			// Actions run strictly one after another. Once isSkip is set, skippable actions are
			// dropped and the rest are deferred.
			foreach (DramaAction da in CurrentInstance.Actions) {
				if(isSkip){
					if(!da.Skipable)
						SkipPlayAction.Add(da);
				}else{
					yield return StartCoroutine(da.Action());
				}
			}
		}

		// Deferred actions start together, and the wait lasts as long as the longest TimeLength.
		// For example, lengths 1 and 3 give a 3 s wait.
		if (SkipPlayAction.Count > 0) {
			DramaImage.FadeOut(0.5f);
			float maxTime = 0;

			foreach (DramaAction da in SkipPlayAction) {
				maxTime = Mathf.Max(da.TimeLength,maxTime);
				StartCoroutine(da.Action());
			}
			for (float i = 0; i < maxTime; i+=Time.deltaTime) {
				yield return 0;
			}
		}

		
		if (DeadUnitOutScene()) {
			for (float i = 0; i < 0.5f; i+=Time.deltaTime) {
				yield return 0;
			}
		}

		if (isBlack) {
			ScreenEffect.PlayMovieEffect(false,0.5f);
			isBlack = false;
		}

		for (float i = 0; i < 0.5f; i+=Time.deltaTime) {
			yield return 0;
		}
		
		Stop ();
	}

	public static void Play(Drama drama)
	{
		GameTalkBubble.Clear ();

		// The clone, not the prefab, is played and later destroyed in Stop.
		GameObject script = Instantiate(drama.gameObject);
		CurrentInstance = script.GetComponent<Drama>();
		UI_MissionBuildTip.UpdateAllTip ();

		if (Game.isGameStart) {
			GameAI.isPlayGameAI = false;
			foreach (AllyUnit a in Allys.Units) {
				if(a.AI.MainAnimator != null)
					a.AI.MainAnimator.speed = 1;
			}
			foreach(TargetableObject t in Enemys.Units){
			   if (t.AI.MainAnimator != null)
					t.AI.MainAnimator.speed = 1;
			}
			StageCamera.SetEnable(false);
			ViewTouch.isTouchable = false;
		}else{
			main.Street.gameObject.SetActive(false);
			main.Street.Street.SetTouchable(false);
		}

		UI_MissionBuildTip.UpdateAllTip ();

		ScreenEffect.PlayMovieEffect(true,0.5f);
		isBlack = true;

		main.StartCoroutine (main.PlayDrama ());
	}

	public static void SetPlayAtHome(Drama drama)
	{
		PlayAtHome = drama;
	}

	/// <summary>
	/// Plays and clears a drama queued by SetPlayAtHome, and returns whether one was started.
	/// </summary>
	public static bool PlayStoryAtHome()
	{
		if (PlayAtHome != null) {
			Play(PlayAtHome);
			PlayAtHome = null;
			return true;
		}else{
			return false;
		}
	}

	public static void Stop()
	{
		// Returns at once when nothing is playing. CurrentInstance is nulled only at the end,
		// after its end flags are read.
		if (CurrentInstance == null)
			return;

		DramaImage.FadeOut (0.5f);
		// Also stops PlayDrama and any deferred actions still running on this behaviour.
		main.StopAllCoroutines ();
		CurrentInstance.End ();

		foreach(AllyUnit a in Allys.Units){
			DramaActor da = a.GetComponent<DramaActor>();
			if(a != null)
				Destroy(da);
		}

		DeadHero.gameObject.SetActive(false);
		DeadUnit.gameObject.SetActive(false);	

		if (HomeHero != null) {
			Destroy (HomeHero.gameObject);	
		}

		if (Game.isGameStart) {
			GameAI.isPlayGameAI = true;
			StageCamera.SetEnable (true);
			Game.main.DisplayBattleUI (true);
		} else {
			main.Street.gameObject.SetActive(true);
			main.Street.Street.SetTouchable (true);
		}
		ViewTouch.isTouchable = true;
		if (CurrentInstance != null) {
			Destroy (CurrentInstance.gameObject);
		}

		_isplaying = false;

		GameTalkBubble.Clear ();
		if (isBlack) {
			ScreenEffect.PlayMovieEffect(false,0.5f);
			isBlack = false;
		}
		
		isSkip = false;
		main.SkipUI.SetActive (false);

		Allys.main.ResetLayer ();

		if (CurrentInstance.isEndWinTheGame) {
			Game.main.StageClear ();
		}

		if (CurrentInstance.PlayBeginerGuideKey != 0) {
			UI_BeginnerGuide.Play (CurrentInstance.PlayBeginerGuideKey);
		}

		CurrentInstance = null;
	}

	/// <summary>
	/// Fades in the dead-hero actor near the camera at height 2 when the hero is dead. It fades in
	/// the dead-unit actor 6 units to the side when all three team rows are dead. Returns whether
	/// either appeared, so PlayDrama can wait for the fade.
	/// </summary>
	static bool DeadUnitInScene()
	{
		bool re = false;

		Vector3 DeadUnitPos = StageCamera.main.transform.position;
		DeadUnitPos.y = 2.0f;

		// On a flipped stage the dead unit sits 6 units to the right instead of the left.
		float flip = Game.isFlip?-1:1;

		if (Game.isGameStart) {
			if(AllyUnit.Hero.isDead)
			{
				DeadHero.gameObject.SetActive(true);
				DeadHero.AlphaFade(0,0.66f,0.5f);
				DeadUnitPos.z = DeadHero.Position.z;
				DeadHero.Position = DeadUnitPos;
				re = true;
			}

			if(AllyTeam.Front.isAllDead && AllyTeam.Center.isAllDead && AllyTeam.Back.isAllDead)
			{
				DeadUnit.gameObject.SetActive(true);
				DeadUnitPos += Vector3.left*6*flip;
				DeadUnit.AlphaFade(0,0.66f,0.5f);
				DeadUnitPos.z = DeadUnit.Position.z;
				DeadUnit.Position = DeadUnitPos;
				re = true;
			}
		}

		return re;
	}

	/// <summary>
	/// Fades the same actors from 0.66 down to 0 under the same death checks. Stop deactivates them
	/// afterwards.
	/// </summary>
	static bool DeadUnitOutScene()
	{
		bool re = false;
		
		if (Game.isGameStart) {
			if(AllyUnit.Hero.isDead)
			{
				DeadHero.AlphaFade(0.66f,0,0.5f);
				re = true;
			}
			
			if(AllyTeam.Front.isAllDead && AllyTeam.Center.isAllDead && AllyTeam.Back.isAllDead)
			{
				DeadUnit.AlphaFade(0.66f,0,0.5f);
				re = true;
			}
		}
		
		return re;
	}
}
