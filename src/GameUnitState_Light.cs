/*
 * When the state is enabled, spawns a copy of the LightObject prefab and fades it in with Range
 * and intensity. Each frame it moves the light to this object's x and y on a fixed z plane, and on
 * disable it fades the light out.
 */
using UnityEngine;

public class GameUnitState_Light : GameUnitState {

	public GameLight LightObject;
	private GameLight MyLight;
	public float Range = 13;
	public float intensity = 6;
	public float FadeIn = 1;
	public float FadeOut = 0.15f;

    static float Layer = -9.8f;
	
    public void OnEnable() {
        GameObject newLight = GameObject.Instantiate(LightObject.gameObject) as GameObject;
        MyLight = newLight.GetComponent<GameLight>();
        MyLight.FadeIn(FadeIn,Range,intensity);
    }

	void Update () {
        if (MyLight == null) { return; }
        Vector3 pos = transform.position;
        pos.z = Layer;
        MyLight.transform.position = pos;
	}

    public void OnDisable() {
        if (MyLight == null) { return; }
        MyLight.FadeOut(FadeOut);
    }
}
