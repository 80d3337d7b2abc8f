/*
 * When touched, enables every MonoBehaviour on this object, registers it with PropSystem and sends
 * ForcedEvent to NpcAI.
 */
using UnityEngine;

public class GameNpcItem : TouchableObject {

	public GameAI NpcAI;
	public string ForcedEvent = "ItemRemove";
	public override void OnInputDown ()
	{
		MonoBehaviour[] ms = this.GetComponents<MonoBehaviour>();
		foreach(MonoBehaviour m in ms){
			m.enabled = true;
		}
		PropSystem.PlayingAdd(gameObject);
		NpcAI.OnForcedEvent(ForcedEvent);
	}
}
