/*
 * Spins the object about Axis, in the chosen space, at Speed full turns per second, applying the
 * time gathered since the last turn on every third frame.
 */
using UnityEngine;

public class UI_Rotation : MonoBehaviour 
{
    public float Speed;
    public Vector3 Axis= Vector3.forward;
    public Space space;
    float time=0;

	void Start () 
    {
	}
	
	void Update () 
    {
        time += Time.deltaTime;

        if (Time.frameCount % 3 == 0)
        {
            transform.Rotate(Axis * 360 * time * Speed, space);
            time = 0;
        }
	}
}
