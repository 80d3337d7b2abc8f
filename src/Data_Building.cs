/*
 * Holds the shell one building wears and the scene object it decorates. It cycles that shell
 * through the unlocked shells of its Type and saves or loads it by ID.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Data_Building 
{
	public string Name;
	public BuildingType Type;
	public Data_BuildingShell CurrentShell;
	public GameObject Target;
	GameObject Shell;

	public Data_Building(string name)
	{
		Name = name;
	}

	List<Data_BuildingShell> UnlockShells
	{
		get 
		{
			return BuildingSystem.GetUnlockShellByType(Type);
		}
	}

	/// <summary>
	/// Falls back to 0 when the worn shell is not among the unlocked ones.
	/// </summary>
	int currentIndex
	{
		get
		{
			var ls = UnlockShells;
			int index = 0;
			for(int i=0;i<ls.Count;i++)
			{
				if(ls[i]==CurrentShell)
				{
					index = i;
					break;
				}
			}
			return index;
		}
	}

	public void SelectNextShell()
	{
		var ls = UnlockShells;
		int myindex = currentIndex;
		// Wraps forward. For example, with 3 unlocked shells, index 2 moves to 0.
		myindex = (++myindex) % ls.Count;
		CurrentShell = ls[myindex];
		SetShell();
	}

	

	public void SelectPevShell()
	{
		var ls = UnlockShells;
		int myindex = currentIndex;
		// Wraps backward from index 0 to the last shell.
		myindex = myindex==0? ls.Count-1:--myindex;
		CurrentShell = ls[myindex];
		SetShell();
	}

	public NodeXml XmlData()
	{
		var name = new NodeXml("Name",Name);
		var shell = new NodeXml("Shell",CurrentShell.ID);
		return new NodeXml("Building",name,shell);
	}

	public void LoadXml(System.Xml.XmlNode xml)
	{
		// A save whose ID is not indexed leaves the current shell unchanged.
		var myshell = BuildingSystem.GetShellByID((int)NodeXml.GetNodeVal(xml,"Shell"));
		if(myshell!=null)
		{
			CurrentShell = myshell;
		}
	}

	public void Unload()
	{
		if(Shell != null)
		{
			GameObject.Destroy(Shell);
			Shell = null;
		}
	}
	/// <summary>
	/// Replaces any previous skin with a new instance of the shell prefab, parented at Target's
	/// position, and hides Target's own sprite.
	/// </summary>
	public void SetShell()
	{
		if(Shell != null)
		{
			GameObject.Destroy(Shell);
		}
		GameObject s = (GameObject)GameObject.Instantiate(CurrentShell.SkinPrefab,Target.transform.position,Quaternion.identity);
		s.transform.SetParent(Target.transform);
		Shell = s;
		Target.GetComponent<SpriteRenderer>().enabled = false;
	}

	/// <summary>
	/// For example, the second of three unlocked shells shows "(2/3)".
	/// </summary>
	public string IndexInfo
	{
		get 
		{
			return "("+(currentIndex+1) + "/" + UnlockShells.Count+")";
		}
	}
}
