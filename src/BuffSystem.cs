/*
 * Keeps the displayed buff icons in a static list. Add merges a rune buff into the first icon that
 * accepts it, or else creates a new icon from Asset through the instance stored in Start. Each add
 * or removal sends the summed tags to Game.main and lays the icons out again. Add needs Start to
 * have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuffSystem : MonoBehaviour {
	public GameObject Asset;
	static BuffSystem Main;
	public static List<UI_Buff> Buffs=new List<UI_Buff>();
	/// <summary>
	/// The same dictionary is returned on every read, so anyone holding it sees later sums. Only
	/// the five keys reset in the Tags getter are summed, and other buff keys are ignored.
	/// </summary>
	static Dictionary<string,float> tags = new Dictionary<string, float>();
	void Start () {
		Main = this;
	}
	public static Dictionary<string,float> Tags{
		get{
			tags["Dmg"] = 0;
			tags["Def"] = 0;
			tags["HprP"] = 0;
			tags["DmgF"] = 0;
			tags["DefF"] = 0;
			foreach (var i in Buffs) {
				foreach (var j in i.Tags) {
					if(tags.ContainsKey(j.Key)){
						tags[j.Key] = tags[j.Key]+j.Value;
					}
				}
			}
			return tags;
		}
	}
	public static void Add(Data_RuneBuff data){
		bool AttachSuccess = false;
		foreach (var i in Buffs) {
			// Stops at the first icon whose AttachCount returns true.
			if(i.AttachCount((Data_RuneBuff)data)){
				AttachSuccess = true;
				break;
			}
		}
		if(!AttachSuccess)
		Main.CreateNewBuff(data);

		OnRuneBuffChange ();
		Locate ();
	}
	UI_Buff CreateNewBuff(Data_RuneBuff data){
		GameObject ins = GameObject.Instantiate(Asset.gameObject) as GameObject;
		ins.SetActive(true);
		ins.transform.SetParent(transform);
		ins.transform.localScale = Vector3.one;
		RectTransform inst = ins.GetComponent<RectTransform>();
		// Places the new icon at an initial offset, and Locate moves it into the row right after.
		Vector3 init = new Vector3(-10,-10,0);
		inst.anchoredPosition3D = init;
		UI_Buff buff = ins.GetComponent<UI_Buff>();
		buff.SetBuff((Data_RuneBuff)data);
		Buffs.Add(buff);
		return buff;

	}
	static void OnRuneBuffChange(){
		Game.main.OnRuneBuffChange (Tags);
	}
	/// <summary>
	/// The first icon's size sets the row. For 40×40 icons, the first sits at (-25,-25) and each
	/// next icon sits 45 units further left.
	/// </summary>
	static void Locate(){
		Vector2 to = Vector2.zero;
		Vector2 offs = Vector2.zero;
		foreach (var i in Buffs) {
			if(to==Vector2.zero){
				to = ((RectTransform)i.GetComponent<RectTransform>()).sizeDelta*-0.5f;
				to += Vector2.one*-5;
				offs = Vector2.right*(((RectTransform)i.GetComponent<RectTransform>()).sizeDelta.x+5);
			}
			((RectTransform)i.GetComponent<RectTransform>()).anchoredPosition = to;
			to-=offs;
		}
		
	}
	public static void Clear(){
		// Works on a copy, because BuffEnd removes items from Buffs during the loop.
		List<UI_Buff>clr = new List<UI_Buff> (Buffs);
		foreach (var i in clr) {
			BuffEnd(i);
		}
	}
	public static void BuffEnd(UI_Buff rm){
		Buffs.Remove(rm);
		Destroy(rm.gameObject);
		OnRuneBuffChange ();
		Locate ();
	}
	void Update () {
	}
}
