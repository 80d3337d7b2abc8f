using UnityEngine;

/// <summary>
/// Two background pieces scroll left and wrap round by 2*Width, so they tile seamlessly if placed
/// Width apart.
/// </summary>
public class AuroraFlow : MonoBehaviour {
    public Transform Left, Right;
    public float Width = 16f;
    public float Speed = 16f;

	// Use this for initialization
	void Start () {
	
	}

    void Update()
    {
        Left.transform.localPosition += Vector3.left * Time.deltaTime * Speed;
        Right.transform.localPosition += Vector3.left * Time.deltaTime * Speed;

        if (Left.transform.localPosition.x < -Width)
            Left.transform.localPosition += Vector3.right * Width * 2f;
        // Right uses the same threshold as Left; its starting offset of one Width keeps the two
        // pieces one Width apart.
        if (Right.transform.localPosition.x < -Width)
            Right.transform.localPosition += Vector3.right * Width * 2f;
    }
}
