/*
 * A GameItemDrop subclass that adds only an empty constructor.
 */
using UnityEngine;

public class GameItemDrop_Enemy : GameItemDrop {
	
	public GameItemDrop_Enemy(){
	}
}
