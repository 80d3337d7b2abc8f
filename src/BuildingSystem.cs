/*
 * Keeps the building-skin ("shell") state: which shells are unlocked, which shell each of nine
 * fixed buildings wears, and the affix lists those worn shells supply. Static methods reach the
 * scene instance through a lazily found singleton. LoadShells indexes LoadFields by ID and resets
 * the unlocked list to the defaults. LoadXml resolves saved IDs only through that index, so it has
 * to run after LoadShells. XmlData writes the unlocked non-default shell IDs and each building's
 * worn shell, and SetShell instantiates every building's skin.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildingSystem : MonoBehaviour 
{
	static BuildingSystem _main;
	/// <summary>
	/// Finds the first BuildingSystem in the scene and caches it. Unity's == treats a destroyed
	/// object as null, so the search runs again after the cached instance is destroyed.
	/// </summary>
	static BuildingSystem main 
	{
		get 
		{ 
			if(_main == null)
			{
				_main = GameObject.FindObjectOfType<BuildingSystem>();
			}
			return _main;
		}
	}

	/// <summary>
	/// A new array is built on every read. GetBuildingData(BuildingType) indexes into this order,
	/// and Buildings.Length is always 9.
	/// </summary>
	public Data_Building[] Buildings
	{
		get
		{
			return new Data_Building[]{
				Barrack,
				Warehouse,
				Hatchery,
				Technology,
				Smithy,
				Teleport,
				HeroHouse,
				Altar,
				MailBox
			};
		}
	}

	public Data_Building Barrack = new Data_Building("Barrack");
	public Data_Building Warehouse = new Data_Building("Warehouse");
	public Data_Building Hatchery = new Data_Building("Hatchery");
	public Data_Building Technology = new Data_Building("Technology");
	public Data_Building Smithy = new Data_Building("Smithy");
	public Data_Building Teleport = new Data_Building("Teleport");
	public Data_Building HeroHouse = new Data_Building("HeroHouse");
	public Data_Building Altar = new Data_Building("Altar");
	public Data_Building MailBox = new Data_Building("MailBox");

	/// <summary>
	/// These shells count as unlocked without being saved: Clear seeds UnlockShells from them, and
	/// XmlData leaves them out of the save string.
	/// </summary>
	public List<Data_BuildingShell> DefaulShell = new List<Data_BuildingShell>();


#region static
	/// <summary>
	/// Maps ID to shell and is filled by LoadShells. Every lookup by ID sees only shells in it, and
	/// a later duplicate ID overwrites an earlier one.
	/// </summary>
	static Dictionary<int,Data_BuildingShell> BuildingShells = new Dictionary<int,Data_BuildingShell>();

	public static List<Data_BuildingShell> UnlockShells = new List<Data_BuildingShell>();
	static List<Data_BuildingShell> _CurrentShells = new List<Data_BuildingShell>();

	/// <summary>
	/// Refills one shared list with each building's worn shell in Buildings order. Every caller
	/// gets the same list instance, so a later read overwrites what an earlier caller holds.
	/// </summary>
	static List<Data_BuildingShell> CurrentShells
	{
		get 
		{
			_CurrentShells.Clear();
			foreach(var item in main.Buildings)
			{
				_CurrentShells.Add(item.CurrentShell);
			}
			return _CurrentShells;
		}
	}

	/// <summary>
	/// Filled from Resources by Data_LoadFidles and indexed into BuildingShells by LoadShells.
	/// </summary>
	public List<Data_BuildingShell> LoadFields = new List<Data_BuildingShell>();

	/// <summary>
	/// Drops the cached sprites of every indexed shell. It destroys the buildings' spawned skins
	/// only when a BuildingSystem exists in the scene.
	/// </summary>
	public static void UnloadTextures()
	{
		foreach(var shell in BuildingShells.Values)
		{
			shell.Unload();
		}
		if(main != null)
		{
			foreach(var building in main.Buildings)
			{
				building.Unload();
			}
		}
	}

	/// <summary>
	/// True when any building's worn shell has this ID.
	/// </summary>
	public static bool isEquip(int shellID)
	{
		foreach(var building in main.Buildings)
		{
			if(building.CurrentShell.ID == shellID)
				return true;
		}
		return false;
	}


	/// <summary>
	/// Ends with Clear, so the unlocked list goes back to the defaults before any save is applied.
	/// </summary>
	public static void LoadShells()
	{
		BuildingShells.Clear();
		foreach(var item in main.LoadFields)
		{
			BuildingShells[item.ID] = (item);
		}
		Clear();
	}

	public static void SetShell()
	{
		for(int i=0;i<main.Buildings.Length;i++)
		{
			main.Buildings[i].SetShell();
		}
	}

	static List<GameAffix> HeroAffixLs = new List<GameAffix>();
	/// <summary>
	/// Concatenates the HeroAffix lists of all worn shells into a reused list, keeping duplicates.
	/// For example, shells with 2 and 1 hero affixes give 3 entries. TeamAffix and AllAffix below
	/// work the same way.
	/// </summary>
	public static List<GameAffix> HeroAffix
	{
		get
		{
			HeroAffixLs.Clear();
			var buildingShell = CurrentShells;
				for(int j=0;j<buildingShell.Count;j++)
				{
					for(int k=0;k<buildingShell[j].HeroAffix.Count;k++)
					{
						HeroAffixLs.Add(buildingShell[j].HeroAffix[k]);
					}
				}
			return HeroAffixLs;
		}
	}

	static List<GameAffix> TeamAffixLs = new List<GameAffix>();
	public static List<GameAffix> TeamAffix
	{
		get
		{
			TeamAffixLs.Clear();
			var buildingShell = CurrentShells;
				for(int j=0;j<buildingShell.Count;j++)
				{
					for(int k=0;k<buildingShell[j].TeamAffix.Count;k++)
					{
						TeamAffixLs.Add(buildingShell[j].TeamAffix[k]);
					}
				}
			return TeamAffixLs;
		}
	}

	static List<GameAffix> AllAffixLs = new List<GameAffix>();
	public static List<GameAffix> AllAffix
	{
		get
		{
			AllAffixLs.Clear();
			var buildingShell = CurrentShells;
				for(int j=0;j<buildingShell.Count;j++)
				{
					for(int k=0;k<buildingShell[j].AllAffix.Count;k++)
					{
						AllAffixLs.Add(buildingShell[j].AllAffix[k]);
					}
				}
			return AllAffixLs;
		}
	}

	/// <summary>
	/// Only unlocked shells not in DefaulShell are written. For example, unlocked IDs 3, 5 and 7,
	/// with 5 a default, give "3,7".
	/// </summary>
	public static NodeXml XmlData()
	{
		string ShellIDs = string.Empty;
		foreach(var item in UnlockShells)
		{
			if(!main.DefaulShell.Contains(item))
			{
				if(ShellIDs.Length>0)
				{
					ShellIDs+=",";
				}
				ShellIDs += item.ID;
			}
		}
		var shells = new NodeXml("Shells",ShellIDs);


		var buildx = new List<NodeXml>();
		foreach(var item in main.Buildings)
		{
			buildx.Add(item.XmlData());
		}
		var blistx = new NodeXml("BuildingLs",buildx);



		return new NodeXml("BuildingSys",shells,blistx);
	}

	/// <summary>
	/// An ID missing from the index is ignored.
	/// </summary>
	public static void UnlockShell(int ShellID)
	{
		if(BuildingShells.ContainsKey(ShellID))
			UnlockShell(BuildingShells[ShellID]);
	}

	public static void UnlockShell(Data_BuildingShell shell)
	{
		if(!UnlockShells.Contains(shell))
		{
			UnlockShells.Add(shell);
		}
	}

	public static List<Data_BuildingShell> GetUnlockShellByType(BuildingType type)
	{
		var ls = new List<Data_BuildingShell>();
		for(int i=0;i<UnlockShells.Count;i++)
		{
			var shell = UnlockShells[i];
			if(shell.Type == type)
			{
				ls.Add(shell);
			}
		}
		return ls;
	}

	/// <summary>
	/// Unlocks are added on top of the current list and nothing is removed. An entry that fails
	/// int.TryParse becomes 0 and is looked up as ID 0.
	/// </summary>
	public static void LoadXml(System.Xml.XmlNode xml)
	{
		string shellstr = NodeXml.GetNodeVal(xml,"Shells");
		string[] shellIDx = shellstr.Split(new char[]{','});

		for(int i=0;i<shellIDx.Length;i++)
		{
			int id;
			int.TryParse(shellIDx[i],out id);

			if(BuildingShells.ContainsKey(id))
			{
				var shell = BuildingShells[id];
				if(!UnlockShells.Contains(shell))
				{
					UnlockShells.Add(shell);
				}
			}
		}

		// Saved buildings are matched by Name, and unknown names are skipped.
		var ls = NodeXml.GetNodes(xml,"BuildingLs/Building");
		foreach(var item in ls)
		{
			string buldName = NodeXml.GetNodeVal(item,"Name");
			var building = GetBuildingData(buldName);
			if(building != null)
				building.LoadXml(item);
		}
		
	}

	public static void Clear()
	{
		UnlockShells.Clear();
		foreach(var item in main.DefaulShell)
		{
			UnlockShells.Add(item);
		}
	}
#endregion

	public static Data_BuildingShell GetShellByID(int id)
	{
		if(BuildingShells.ContainsKey(id))
		{
			return BuildingShells[id];
		}
		return null;
	}

	public static Data_Building GetBuildingData(string name)
	{
		foreach(var item in main.Buildings)
		{
			if(item.Name == name)
				return item;
		}
		return null;
	}
	/// <summary>
	/// Relies on the enum value being the building's position in Buildings. HeroG_Store, the last
	/// value, has no entry there and gives null.
	/// </summary>
	public static Data_Building GetBuildingData(BuildingType type)
	{
		var buildings = main.Buildings;
		return (int)type < buildings.Length ? buildings[(int)type] : null;
	}

	
	/// <summary>
	/// Looks up the instance directly instead of through main. It replaces LoadFields with all
	/// Data_BuildingShell assets in that Resources folder, and LoadShells must run afterwards to
	/// index them.
	/// </summary>
	public static void Data_LoadFidles()
	{
		var sys = GameObject.FindObjectOfType<BuildingSystem>();
		sys.LoadFields = new List<Data_BuildingShell>(Resources.LoadAll<Data_BuildingShell>("GameData/BuildingShell"));
	}
}
