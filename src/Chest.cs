/*
 * Clickable chest. On the first input it swaps to the open sprite, turns off its collider, plays a
 * sound and draws one ChestDropSub child by weight. If that drop creates an enemy the chest is
 * destroyed; otherwise its cover is flung off.
 */
using UnityEngine;

public class Chest : TouchableObject {
	public Sprite Img_Close;
	public Sprite Img_Open;
	public Projection Cover;
	bool isOpen;
	SpriteRenderer spriteRdr;
	// Use this for initialization
	void Start () {
		spriteRdr = GetComponent<SpriteRenderer>();
	}
	void SetTexture(Sprite texture){
		if(spriteRdr!=null)
		spriteRdr.sprite = texture;
	}

	public override void OnInputDown(){
		// isOpen makes later inputs do nothing.
		if(isOpen)return ;
		SetTexture(Img_Open);
		OnOpen();
	}
	void EjectCover () {
		if(Cover==null)return ;
		Cover.enabled = true;
		// Throws the cover upward with a random sideways part between -1 and 1.
		Cover.AddForce(Vector3.up+Vector3.left*Random.Range(-1f,1f),6,6,1);
	}
	void OnOpen (){
		BoxCollider2D col = GetComponent<BoxCollider2D>();
		// With the collider off, the opened chest cannot be tapped again.
		if(col!=null)GetComponent<BoxCollider2D>().enabled =false;
		isOpen = true;
		Sound.Play("Chest");
		WeightDice<ChestDropSub>Dices = new WeightDice<ChestDropSub>();
		foreach (var i in GetComponentsInChildren<ChestDropSub>()) {
			Dices.Add(i,i.Weigth);
		}
		// With no drop children, nothing drops and the cover stays on.
		if(Dices.Count>0){
			ChestDropSub Dice = Dices.Cast();
			Dice.Drop(transform.position);
			if(Dice.CreateEnemy!=null)
				Destroy(gameObject);
			else
				EjectCover();
		}
		StopTip();
		
	}
	public override void OnDisable () {
		base.OnDisable ();
	}
}
