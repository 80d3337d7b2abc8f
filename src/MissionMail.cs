/*
 * After a game with positive play time, and with probability Rate, picks a random CustomMail from
 * the list and delivers it unless a mail with the same text is already visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionMail : MonoBehaviour {
	static MissionMail main;

	public float Rate = 1;
	public List<CustomMail> MailList = new List<CustomMail>();

	// Use this for initialization
	void Start () {
		main = this;
	}

	public static void OnGameEnd(float PlayTime){
		if (PlayTime > 0){
			GetMail();
		}
	}

	static void GetMail(){
		if (Random.Range(0f, 1f) < main.Rate){
			CustomMail mail = main.MailList[Random.Range(0, main.MailList.Count)];
			if (!mail.isMailBosContainsThis()){
				mail.GetMail();
			}
		}
	}
}
