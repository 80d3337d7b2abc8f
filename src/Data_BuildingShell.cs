/*
 * Asset for one building skin. It holds the ID and building type, lazily loaded sprites, a skin
 * prefab path, the affix lists the worn shell supplies, and texts looked up from the ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class Data_BuildingShell : ScriptableObject 
{

	public int ID;
	public BuildingType Type;

	public string BuildShellPath;
	Sprite _BuildShell;
	public Sprite BuildShell
	{
		get
		{
			// Loaded on first read and cached. If the path fails to load, the "Error" sprite is
			// cached instead, so the path is not retried.
			if(_BuildShell == null)
			{
				_BuildShell = Resources.Load<Sprite>(BuildShellPath);
				if(_BuildShell==null)
				{
					_BuildShell = Resources.Load<Sprite>("Error");
				}
			}
			return _BuildShell;
		}
	}
	public string BuildIconPath;
	Sprite _BuildIcon;
	public Sprite BuildIcon
	{
		get
		{
			if(_BuildIcon == null)
			{
				_BuildIcon = Resources.Load<Sprite>(BuildIconPath);
				if(_BuildIcon==null)
				{
					_BuildIcon = Resources.Load<Sprite>("Error");
				}
			}
			return _BuildIcon;
		}
	}

	/// <summary>
	/// Only clears the cached references, so the next read loads again.
	/// </summary>
	public void Unload()
	{

		if(_BuildShell != null)
		{
			_BuildShell = null;
		}

		if(_BuildIcon != null)
		{
			_BuildIcon = null;
		}
	}

	public string SkinPrefabPath;
	/// <summary>
	/// Loads on every read, with no cache.
	/// </summary>
	public GameObject SkinPrefab
	{
		get
		{
			return Resources.Load<GameObject>(SkinPrefabPath);
		}
	}

	public int Star = 1;

	public List<GameAffix> HeroAffix = new List<GameAffix>();
	public List<GameAffix> TeamAffix = new List<GameAffix>();
	public List<GameAffix> AllAffix = new List<GameAffix>();


	/// <summary>
	/// For example, ID 5 gives text 28005. Name, info and function are parts 0, 1 and 2 of that
	/// entry, fetched with "@".
	/// </summary>
	int LanguageID
	{
		get { return 28000 +ID; }
	}
	public string NameData
	{
		get
		{
			return Language.GetText(LanguageID,"@",0);
		}
	}

	public string InfoData
	{
		get
		{
			return Language.GetText(LanguageID,"@",1);
		}
	}

	public string FunctionData
	{
		get
		{
			return Language.GetText(LanguageID,"@",2);
		}
	}

}
