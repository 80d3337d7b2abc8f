/*
 * The button is clickable on enable only if its mission is complete or unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonMissionLock : MonoBehaviour 
{
	public UnityEngine.UI.Button btn;
	public Mission mission;
	void OnEnable ()
	{
		btn.interactable = mission != null ? mission.isComplete : true;
	}
}
