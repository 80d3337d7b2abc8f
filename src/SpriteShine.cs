/*
 * Pulses the scale between Scale1 and Scale2 on a one-second sine cycle, restarting from Scale2 on
 * each enable.
 */
using UnityEngine;

public class SpriteShine : MonoBehaviour
{
	public Vector3 Scale1 = Vector3.one, Scale2 = Vector3.one;

	float starttime;

	//中斷置入值
	SpriteRenderer sprite;

	void Start()
	{
	}
	void OnEnable()
	{
		starttime = Time.time;
	}
	void Update()
	{
		float Value = ((Time.time - starttime) * Mathf.PI * 2.0f);
		// At t=0 the sine term is 1, so the factor is 1 (Scale2); at t=0.5 it is −1, so the factor
		// is 0 (Scale1).
		transform.localScale = Vector3.Lerp(Scale1, Scale2, (Mathf.Sin(Value + Mathf.PI / 2.0f) + 1) / 2.0f);
	}
}
