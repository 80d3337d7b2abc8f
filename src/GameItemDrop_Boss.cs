/*
 * A GameItemDrop subclass that adds only an empty constructor.
 */
using UnityEngine;

public class GameItemDrop_Boss : GameItemDrop {
	
	public GameItemDrop_Boss(){
	}
}
