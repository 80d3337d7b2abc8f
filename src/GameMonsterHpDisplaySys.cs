/*
 * Keeps one health display per hit enemy and expires it: OnEnemyGetHit skips hidden, boss and
 * invincible targets, Create refreshes an existing display's timer or spawns a pooled one, and
 * Update counts timers down while the game runs. The static KeyLs and Dic must stay in step, and
 * OnEnemyGetHit needs Start to have set main.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class GameMonsterHpDisplaySys : MonoBehaviour {
	static	GameMonsterHpDisplaySys main;
	static	List<GameUnitValue> KeyLs = new List<GameUnitValue>();
	static	Dictionary<GameUnitValue,GameMonsterHpDisplay> Dic = new Dictionary<GameUnitValue, GameMonsterHpDisplay>();
	public GameMonsterHpDisplay Asset;
	float DisplayTime = 2;
	static public void OnEnemyGetHit(EnemyUnit target){
		if(!target.isDisplayHp)return;
		if(target.Value != null)if(!target.isBoss && !target.Invincible)
			main.Create(target.Value);
	}
	void Create(GameUnitValue val){
		if(KeyLs.Contains(val)){
			Dic[val].time = DisplayTime;
		}else{
			GameObject obj = ObjectPool.Create(Asset.gameObject,val.transform.position);
			obj.transform.localScale = Vector3.one;
			GameMonsterHpDisplay g = obj.GetComponent<GameMonsterHpDisplay>();
			g.SetTarget(val,DisplayTime);
			KeyLs.Add(val);
			Dic[val] = g;
		}
	}
	void Start(){
		main = this;
	}
	void Update(){
		if(Game.isGameStart){
			for(int i =0;i < KeyLs.Count;i++){
				GameUnitValue key = KeyLs[i];
				Dic[key].time-=Time.deltaTime;
				if(Dic[key].time <= 0 || key.HpNow <= 0 || !key.isActiveAndEnabled){
					Dic[key].Kill();
					KeyLs.RemoveAt(i);
					Dic.Remove(key);
					// Stepping back after RemoveAt keeps the loop from skipping the next entry.
					i--;
				}
			}
		}else if(KeyLs.Count > 0){
			Clear();
		}
	}
	static public void Clear(){
		foreach(GameMonsterHpDisplay display in Dic.Values){
			display.Kill();
		}
		KeyLs.Clear();
		Dic.Clear();
	}
}
