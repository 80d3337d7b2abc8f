/*
 * Makes this object follow Track every frame at a fixed height.
 */
using UnityEngine;

public class TrackUnitCar : MonoBehaviour {
	public Transform Track;
	public Vector2 offset;
	private void Start () {
		// Moves under Track's parent, so both share one parent.
		transform.SetParent (Track.parent);
	}
	private void Update () {
		Vector3 pos = Track.position + (Vector3)offset;
		// Y is forced to 2, so only offset.x has any effect.
		pos.y = 2;
		transform.position = pos;
	}
}
