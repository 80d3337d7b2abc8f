/*
 * Breathes the scale around its starting value by up to waveSize in unscaled time, writing it only
 * every third frame.
 */
using UnityEngine;

public class UI_WaveScale : MonoBehaviour {
	public float waveSize=0.05f;
	public float waveSpeed=2;

	Vector3 initScale;
	float time;
	void Start () {
		initScale=transform.localScale;
	}

	void Update () {
		time+=Time.unscaledDeltaTime;
		if(Time.frameCount%3==0)
			transform.localScale=initScale+(initScale*(Mathf.Sin((time*Mathf.PI*waveSpeed))*waveSize));
	}
}
