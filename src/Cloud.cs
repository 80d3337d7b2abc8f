using UnityEngine;

public class Cloud : MonoBehaviour
{
    Vector3 initPos;
    float time = 0;

	// Use this for initialization
	void Start () {
        initPos = transform.localPosition;
	}
	
	// Update is called once per frame
	void Update () {
        time += Time.deltaTime;
        // Position is only refreshed every third frame, but time keeps accumulating so the sway
        // period is unaffected.
        if (Time.frameCount % 3 == 0)
        {
            // Sways one unit either side of the start position, with a period of 16π seconds.
            Vector3 pos = initPos + Vector3.left * Mathf.Sin(time / 8);
            pos.z = 0;
            transform.localPosition = pos;
        }
	}
}
