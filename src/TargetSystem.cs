/*
 * Holds one locked target in static fields and keeps a UI marker 0.5 units above it, converted to
 * UI space through cam each frame. The marker is hidden when there is no target, and a dead target
 * is cleared. Clear moves the current target into Pev so LockPev can restore it. Main is set in
 * Start, so the static calls need that to have run.
 */
using UnityEngine;

/// <summary>
/// 鎖定組件
/// </summary>
public class TargetSystem : MonoBehaviour
{
	static TargetSystem Main;
	static TargetableObject Target = null, Pev = null;

	public RectTransform TargetUI;

	public Camera cam;

	/// <summary>
	/// Returns null for an inactive or dead target even while Target itself is still set.
	/// </summary>
	public static TargetableObject LockTarget {
		get {
			if (Target == null)//沒有目標
				return null;
			if (!Target.isActiveAndEnabled) //目標已經沒有啟用
				return null;
			if (Target.isDead)
				return null;
			return Target;
		}
	}

	void Start()
	{
		Main = this;
		TargetUI.gameObject.SetActive(false);
	}

	void Update()
	{
		if (Target != null) {
			if (Target.isDead) {
				Clear();
			} else {
				if (!TargetUI.gameObject.activeInHierarchy)
					TargetUI.gameObject.SetActive(true);

				Vector3 point = Target.transform.position;
				point += Vector3.up * 0.5f;

				TargetUI.anchoredPosition = ViewInfo.WorldToUiView(cam, point);
			}
		} else {
			if (TargetUI.gameObject.activeInHierarchy)
				TargetUI.gameObject.SetActive(false);
		}
	}

	void Clear()
	{
		// The cleared target is kept as the previous one for LockPev.
		Pev = Target;
		Target = null;
		if (TargetUI != null) {
			TargetUI.gameObject.SetActive(false);
		}
	}

	public static void TargetClick(TargetableObject target)
	{
		// The marker is hidden here and shown again by the next Update at the new target's
		// position.
		Main.TargetUI.gameObject.SetActive(false);
		Target = target;
	}

	public static void ClearTarget()
	{
		Main.Clear();
	}
	public static void LockPev()
	{
		if (Pev != null) {
			TargetClick(Pev);
		}
	}

	/// <summary>
	/// Clears only when the given object is the current target; any other object leaves the lock
	/// alone.
	/// </summary>
	public static void DisableObj(TargetableObject target)
	{
		if (Target == target) {
			ClearTarget();
		}
	}
}
