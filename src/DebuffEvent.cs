using UnityEngine;

/// <summary>
/// Range is a settings field only; the shown code gives it no behaviour.
/// </summary>
public class DebuffEvent : MonoBehaviour {
    public float Range = 14;
 
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
