/*
 * Swaps the sprite shown by the target renderer for the configured sprite.
 */
using UnityEngine;

	public class GameAIAction_SetSprite : GameAIAction {	
	public SpriteRenderer SpiretTarget;
	public Sprite SpriteTexture;	
	protected override void Action(GameAI ai, float time)
	{
			SpiretTarget.sprite = SpriteTexture;		
	}
}
