/*
 * Lays out one map style's run of ground tiles from left to right and smooths the seam with the
 * previous style's run. The static finalCreate keeps the last tile placed across calls, so runs
 * must be created in order. The first tile of a new style either gives that previous tile a cover
 * sprite or gets generated blend sprites on both sides of the seam. Blends are cached statically
 * by style pair and side.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MapStyleGround : ScriptableObject {

	public class GroundBlender{
		public MapStyleGround Left;
		public MapStyleGround Right;
		public Sprite texture;
		public bool isLeft;

		public GroundBlender(MapStyleGround l,MapStyleGround r,Sprite t,bool isl){
			Left = l;
			Right = r;
			texture = t;
			isLeft = isl;
		}
		
	}
	[System.Serializable]
	public class GroundCover{
		public MapStyleGround CoverStyle;
		public SceneObject A2B;
	}

	public int Min;
	public int Max;
	public SceneObject Ground;
	public List<SceneObject> Center;
	public List<GroundCover> Covers;
	
	private static List<GroundBlender> Blenders = new List<GroundBlender>();

	/// <summary>
	/// The tile count is random in Min..Max inclusive, capped so the run fits the remaining space.
	/// For example, max-current 10 with Ground.width 3 caps the count at ceil(3.33)=4. The cap uses
	/// the unscaled width, while tiles advance by width*scale.
	/// </summary>
	public float Create(Vector3 start,Transform parent,float current,float max,MapStyleGround pev,bool isFlip,float scale){
		List<SceneObject> tList = new List<SceneObject> ();
		foreach (SceneObject so in Center) {
			tList.Add(so);
		}
		tList.Add (Ground);
		int count = Mathf.Min(Random.Range (Min, Max + 1),(int)Mathf.Ceil((max-current)/Ground.width));
		bool need_blender = true;
		for (int i = 0; i < count; i++) {
			GameObject go;
			// End tiles are always the plain Ground prefab; middle tiles pick from Center plus
			// Ground.
			if(i == 0 || i == count - 1){
				go = Ground.Create(start,parent);
			}
			else{
			 	go = tList[Random.Range (0, tList.Count)].Create(start,parent);
			}
			if(isFlip){
				go.transform.localScale = new Vector3(scale,-scale,scale);
			}
			else{
				go.transform.localScale = new Vector3(scale,scale,scale);
			}
			start += Vector3.right * Ground.width * scale;
			// This runs once, on the first tile, and only when a different previous style exists;
			// at that point finalCreate still holds the previous run's last tile.
			if(need_blender){
				if(pev != this && pev != null){
					GroundCover gc = GetCover(pev);
					if(gc != null){
						Cover(finalCreate,gc);
					}
					else{
						Blender(finalCreate,go,pev,this);
					}
				}
				need_blender = false;
			}
			finalCreate = go;
		}
		// Width 3, count 4 and scale 0.5 return 6.
		return Ground.width * count * scale;
	}

	public float Create(Vector3 start,Transform parent,float current,float max,MapStyleGround pev,bool isFlip){
		return Create(start, parent, current, max,pev,isFlip, 1.0f);
	}

	public float Create(Vector3 start,Transform parent,float current,float max,MapStyleGround pev){
		return Create(start,parent,current,max,pev,false);
	}

	private GroundCover GetCover(MapStyleGround pev){
		foreach (GroundCover gc in Covers) {
			if(gc.CoverStyle == pev){
				return gc;
			}
		}
		return null;
	}

	private static GameObject finalCreate;

	private static void Cover(GameObject leftObj,GroundCover cover){
		leftObj.GetComponent<SpriteRenderer>().sprite = cover.A2B.GetComponent<SpriteRenderer>().sprite;
	}

	/// <summary>
	/// The new tile gets the left-to-right blend and the previous tile gets the reversed one
	/// flagged isLeft, so each side of the seam has its own sprite.
	/// </summary>
	private static void Blender(GameObject leftObj,GameObject rightObj,MapStyleGround left,MapStyleGround right){
		GroundBlender gb = GetBlender (left, right,false);
		rightObj.GetComponent<SpriteRenderer> ().sprite = gb.texture;
		gb = GetBlender (right, left, true);
		leftObj.GetComponent<SpriteRenderer> ().sprite = gb.texture;
	}


	private static GroundBlender CreateBlender(MapStyleGround left,MapStyleGround right,bool isLeft){
		Sprite ls = left.Ground.GetComponent<SpriteRenderer> ().sprite;
		Sprite rs = right.Ground.GetComponent<SpriteRenderer> ().sprite;
		Texture2D lt = ls.texture;
		Texture2D rt = rs.texture;
		Texture2D nt = Blender2D.BlenderSmooth(lt,rt,isLeft);
		Sprite s = Sprite.Create (nt, ls.rect, ls.pivot, ls.pixelsPerUnit);
		GroundBlender gb = new GroundBlender (left, right, s,isLeft);
		Blenders.Add (gb);
		return gb;
	}

	/// <summary>
	/// A miss creates and stores the blend, so each left, right, isLeft combination is generated
	/// once.
	/// </summary>
	private static GroundBlender GetBlender(MapStyleGround left,MapStyleGround right,bool isLeft){
		foreach (GroundBlender gb in Blenders) {
			if(gb.Left == left && gb.Right == right && gb.isLeft == isLeft){
				return gb;
			}
		}
		return CreateBlender (left, right, isLeft);
	}


}
