/*
 * Floats a health bar over one unit: SetTarget binds the unit and picks the bar colour by group,
 * then Update follows the unit and sizes the bar to its health fraction.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
/// <summary>
/// 敵方生物頭上的生命值顯示
/// </summary>
public class GameMonsterHpDisplay : MonoBehaviour {
	public	Image Base;
	public	Image ValueBar;
	public	Color ColorAlly;
	public	Color ColorEnemy;

	[NonSerialized]
	public	GameUnitValue Value;
	[NonSerialized]
	public	float time;	
	Collider2D coll;
	public void SetTarget(GameUnitValue link,float t){
		Value = link;
		time = t;
		coll = Value.GetComponent<Collider2D>();
		if(link.Group == "Ally")ValueBar.color = ColorAlly;
		else ValueBar.color = ColorEnemy;
	}
	void Update(){
		if(Value == null)return;
		Vector3 pos = Value.transform.position;
		pos.z = -25;
		// Raising by the collider height places the bar above the unit's top.
		if(coll != null)pos+= Vector3.up * coll.bounds.size.y;
		transform.position = pos;
		
		float v = (Value.HpNow) / Value.HpMax;
		
		ValueBar.rectTransform.sizeDelta = new Vector2(0.9f * v,-0.01f);
	}
	
	public void Kill(){
		ObjectPoolRecovery oe = GetComponent<ObjectPoolRecovery>();
		if(oe != null){
			oe.Kill();
		}else{
			Destroy(gameObject);
		}
	}
	/// <summary>
	/// Dropping the link on disable keeps a reused display from tracking its old unit.
	/// </summary>
	void OnDisable(){
		Value = null;
	}
}
