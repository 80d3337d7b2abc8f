/*
 * Cast shows the shop NPC and refreshes its goods with chance StoreAppearOnKillBoss, and Hide
 * deactivates it; both need Start to have set main.
 */
using UnityEngine;

public class GameRamdomShop_Home : MonoBehaviour {
	
	public NPC_Businessman ShopNpc;


	static GameRamdomShop_Home main;
	// Use this for initialization
	void Start () {
		main = this;
	}
	
	static public void Cast(){
		if(Random.Range(0f,1f) < HeroG_GameRate.StoreAppearOnKillBoss){
			main.ShopNpc.gameObject.SetActive(true);
			main.ShopNpc.UpdateGoods();
		}
	}
	static public void Hide(){
		main.ShopNpc.gameObject.SetActive(false);
	}
}
