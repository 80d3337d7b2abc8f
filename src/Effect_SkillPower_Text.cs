/*
 * Shows a power percentage on a Text, tinted by score and shaken horizontally, and passes the same
 * text and colour to each shadow. UpdateValue sets the content and starts the shake, and Update
 * damps it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Effect_SkillPower_Text : MonoBehaviour {
	public RectTransform trs;
	public Effect_SkillPower_TextShadow[] shadows;
	float shake;

	public void UpdateValue( float score , FallingSymbolRespond respond )
	{
		if(score != 0f){
			shake = 7f;
		}
		Color c = Color.white;
		// Scores 0 to 0.25 blend white to yellow, and 0.25 to 1 blend yellow to red. For example,
		// 0.625 lands halfway between yellow and red.
		if(score < 0.25f){
			c = Color.Lerp( Color.white , Color.yellow , score / 0.25f);
		}
		else
			c = Color.Lerp( Color.yellow , Color.red, (score - 0.25f) / 0.75f );
		
		Text t = GetComponent<Text>();
		string tstr = string.Empty;
		if(respond.skill != null)
		{
			float finscore = Mathf.Round(Mathf.Lerp(respond.skill.attackEvent.MinPower, respond.skill.attackEvent.MaxPower , score) * 100f);
			tstr = "Power + "+finscore+"%";
		}
		else
			tstr = "Power + "+Mathf.Round(100f*score)+"%";
		t.text = tstr;
		t.color = c;
		foreach (var item in shadows) 
		{	item.UpdateValue( tstr, score , c );	}
	}

	public void Update()
	{
		Vector2 posAddShake = Vector2.zero;
		if(shake != 0f){
			posAddShake += Vector2.left * shake;
			// The shake alternates sign and keeps 85% each frame: 7, -5.95, 5.06, and so on. trs
			// always rests at anchored zero.
			shake *= -0.85f;
		}
		trs.anchoredPosition = posAddShake;
	}
}
