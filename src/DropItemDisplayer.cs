/*
 * A dropped item or equipment pickup. Cast records the reward and its icon, tosses the object with
 * a random push, and after Delay pulls it toward a point left of and above the camera centre. On
 * arrival GetItem grants the reward once and plays a coin sound, then the object shrinks for 0.5 s
 * before Kill is called.
 */
using UnityEngine;
using System.Collections;

public class DropItemDisplayer : OPObject
{

	Data_Item getItem;
	Data_Equip getEquip;
	int getEquipAffxCnt;
	int getEquipAffxLv;

	AllyUnit MagTarget;

	public Renderer TextureDisplay;

	public void Cast(Data_Item item,float Delay)
	{
		getItem = item;
		TextureDisplay.material.mainTexture = item.DisplayIcon.texture;
		Cast (Delay);
	}

	public void Cast(Data_Equip equip,int afxcnt,int afxlv,float Delay)
	{
		getEquip = equip;
		getEquipAffxCnt = afxcnt;
		getEquipAffxLv = afxlv;
		TextureDisplay.material.mainTexture = equip.Icon.texture;
		Cast (Delay);
	}

	void Cast(float Delay)
	{
		// Picks a direction up to 45 degrees either side of straight up, with a random speed from
		// 9 to 16.
		Vector3 dir = new Vector3 (Random.Range (-1f, 1f), 1, 0);
		float speed = Random.Range (9f, 16f);
		GetComponent<Projection>().AddForce(dir,speed,speed,0);
		StartCoroutine (MoveToTarget (Delay));
	}

	void GetItem()
	{
		if (getItem != null) {
			OnBattleGetItem.Main(getItem);
		}
		if (getEquip != null) {
			OnBattleGetEquip.Main(getEquip,getEquipAffxCnt,getEquipAffxLv);
		}
		Sound.Play ("Coin", transform.position);
		getItem = null;
		getEquip = null;

		GameInfo.GetItem ();
	}

	IEnumerator MoveToTarget(float Delay)
	{
		for (float i = 0 ; i < Delay ; i+=Time.deltaTime) {
			yield return 0;
		}

		float time = 0;
		while (true) {

			if(Game.isGameOver)
				break;

			Vector3 targetPos = StageCamera.main.transform.position;
			targetPos += new Vector3(-6.3f,4,0);
			// Each frame it moves 5×deltaTime of the remaining gap, which eases out, with z fixed
			// at -55.
			Vector3 NewPos = Vector3.Lerp(transform.position,targetPos,Time.deltaTime*5.0f);
			NewPos.z = -55;
			transform.position = NewPos;
			// Arrival needs the object within 1 unit of the target after more than 0.85 s of
			// pulling. A game over also ends the loop, and the reward is still granted.
			if(Vector2.Distance(transform.position,targetPos) < 1.0f &&  time > 0.85f)
			{
				break;
			}
			time += Time.deltaTime;
			yield return 0;
		}

		GetItem ();
		Vector3 initScale = transform.localScale;

		for (float i = 0 ; i < 0.5f ;i+=Time.deltaTime) {
			Vector3 targetPos = StageCamera.main.transform.position;
			targetPos += new Vector3(-6.3f,4,0);
			Vector3 NewPos = Vector3.Lerp(transform.position,targetPos,Time.deltaTime*5.0f);
			NewPos.z = -55;
			transform.position = NewPos;
			
			float port = i / 0.5f;
			transform.localScale = initScale*(1-port);
			yield return 0;
		}
		// Restores the original scale before Kill, so the object is not left shrunk.
		transform.localScale = initScale;

		TextureDisplay.material.mainTexture = null;
		Kill ();
	}

	/// <summary>
	/// Returns the nearest living ally, or null if none is alive.
	/// </summary>
	AllyUnit GetUnit()
	{
		AllyUnit pass = null;
		float dis = 99999;

		foreach (AllyUnit a in Allys.Units) {
			if(!a.isDead)
			{
				float newDis = Vector3.Distance(a.transform.position,transform.position);
				if( newDis < dis)
				{
					pass = a;
					dis = newDis;
				}
			}
		}

		return pass;
	}
}
