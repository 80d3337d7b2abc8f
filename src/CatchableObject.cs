/*
 * On touch, optionally records a collection count, spawns the Transobject prefab here, starts
 * dragging the spawned copy at once, then kills itself.
 */
using UnityEngine;

public class CatchableObject : TouchableObject 
{
	public string CatchAddIC = string.Empty;
	public TouchableObject Transobject;

	public override void OnInputDown ()
	{

		if(CatchAddIC.Length > 0)
		{
			InformationCollectionSystem.Collection(CatchAddIC,1);
		}

		GameObject newObj = PropSystem.AddObject(Transobject.gameObject,transform.position,true);
		TouchableObject tobj = newObj.GetComponent<TouchableObject>();
		tobj.ForciblyDrag();
		Kill();
	}
}
