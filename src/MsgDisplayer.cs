/*
 * Shows a timed message on a named UI Text and fades it out; a static registry keyed by GameObject
 * name lets any code post to a displayer through Display or Clear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class MsgDisplayer : MonoBehaviour {

	static Dictionary<string,MsgDisplayer> Displayers = new Dictionary<string, MsgDisplayer>();

	public bool FadeInAndOut;
	public float time = 1.0f;

	static Text GetText(string who){
		return Displayers [who].myText;
	}

	Text myText{
		get{return GetComponent<Text> ();}
	}

	void Start(){
		// Registration happens in Start, so messages sent to this name before then are dropped; a
		// later object with the same name replaces the entry.
		Displayers [this.name] = this;
		myText.text = string.Empty;
	}

	public static void Display(string who,string info,Color color){
		if(Displayers.ContainsKey(who)){
			Displayers[who]._Display(info,color);
		}
	}

	public static void Display(string who,string info){
		if(Displayers.ContainsKey(who)){
			Displayers[who]._Display(info,Displayers[who].myText.color);
		}
	}

	public static void Clear(string who){
		if(Displayers.ContainsKey(who)){
			Displayers[who].myText.text = string.Empty;
		}
	}

	void _Display(string info,Color color){
		StopAllCoroutines ();
		myText.text = info;
		myText.color = color;
		StartCoroutine (DoDisplay (time));
	}

	/// <summary>
	/// Only the color's RGB matters, because alpha is rewritten every frame. It follows sin(pi*t),
	/// rising from 0 to 1 at halfway and back to 0, or falls linearly from 1 to 0, and ends at 0.
	/// </summary>
	IEnumerator DoDisplay(float _time){
		Color c = myText.color;
		float tTime = 0;
		while(tTime < _time){
			float port = tTime / _time;
			if(FadeInAndOut){
				c.a = Mathf.Sin (Mathf.PI*port);
			}
			else{
				c.a = 1 - port;
			}
			myText.color = c;
			yield return 0;
			tTime+=BulletTime.NormalTime;
		}
		c.a = 0;
		myText.color = c;
	}



	void OnDisable(){
		Color c = myText.color;
		c.a = 0.0f;
		myText.color = c;
	}



}
