/*
 * Switches its own GameObject off the first time Start runs.
 */
using UnityEngine;

/// <summary>
/// 起始時觸發
/// </summary>
public class StartClose : MonoBehaviour
{
	void Start ()
	{
		gameObject.SetActive(false);
	}
	void Update ()
	{
	}
}
