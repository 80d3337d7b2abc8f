/*
 * Static entry point for pop-up icons. It spawns the TipSymbol prefab through ObjectPool at z -55
 * and starts its animation. main is set in Start, so calls made before Start runs find no
 * instance.
 */
using UnityEngine;

public class TipSymbolManager : MonoBehaviour {
	private static TipSymbolManager main;
	public TipSymbol Asset;

	private void Start(){
		main = this;
	}

	public static TipSymbol Play(Sprite icon , Vector2 start , Vector2 end , float time){
		GameObject G = ObjectPool.Create (main.Asset.gameObject , Vector3.back * 55f);
		TipSymbol TS = G.GetComponent<TipSymbol> ();
		TS.Play (icon , start , end , time);
		return TS;
	}

	public static TipSymbol Play( Sprite icon , Transform link , Vector3 offset , float time){
		// Linked icons default to a size of 0.8 by 0.8.
		return Play (icon , link , offset , time , Vector2.one * 0.8f);
	}

	public static TipSymbol Play( Sprite icon , Transform link , Vector3 offset , float time , Vector2 size){
		GameObject G = ObjectPool.Create (main.Asset.gameObject , Vector3.back * 55f);
		TipSymbol TS = G.GetComponent<TipSymbol> ();
		TS.SetSize (size);
		TS.Play (icon , link , offset , time);
		return TS;
	}
}
