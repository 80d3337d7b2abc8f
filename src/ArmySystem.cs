/*
 * Keeps the player's army as static state: a catalogue of unit classes (UnitLs) copied from the
 * scene component's LoadFields, and the owned troop instances (InstanceLs), with three formation
 * slots pointing into that list. LoadUnits needs LoadFields filled first (Data_LoadFidles does
 * this from Resources), because it seeds the instance list with a class-1 troop, and Mini,
 * CapacityCurrent and GetTroopsByType treat index 0 as that troop. CreateNewTroop records each
 * class as unlocked and adds hatchery affixes by technology level. LoadXML and XmlData read and
 * write the same Army node layout and restore the slots by troop ID.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class ArmySystem : MonoBehaviour
{
	/// <summary>
	/// Filled lazily by the main property with the first ArmySystem found in the scene.
	/// </summary>
	private static ArmySystem _main;	
	/// <summary>
	/// LoadUnits points all three slots at the first instance; LoadXML sets them by saved ID, so a
	/// slot is null when no loaded troop has that ID.
	/// </summary>
	public static ArmyInstance Position_Front;
	public static ArmyInstance Position_Center;
	public static ArmyInstance Position_Back;
	/// <summary>
	/// A new troop gets every entry whose Level is at or below Technology.Build_Hatchery_Level.
	/// </summary>
	public List<ArmySystem.HatcheryAffix> HatcheryAffixList = new List<ArmySystem.HatcheryAffix>();
	public List<Data_Unit> LoadFields = new List<Data_Unit>();
	public static List<Data_Unit> UnitLs = new List<Data_Unit>();
	public static List<ArmyInstance> InstanceLs = new List<ArmyInstance>();
	/// <summary>
	/// Incremented once per successful CreateNewTroop and written to and read from the save.
	/// </summary>
	public static int AutoID = 0;
	/// <summary>
	/// Class IDs that have been unlocked; DoUnlockTroop and LoadXML both skip duplicates.
	/// </summary>
	private static List<int> UnlockTroop = new List<int>();
	private static Dictionary<string, int> py;
	
	private static ArmySystem main
	{
		get
		{
			if (_main == null)
			{
				_main = FindObjectOfType<ArmySystem>();
			}
			return _main;
		}
	}
	
	public static ArmyInstance Mini
	{
		get
		{
			// Throws when the list is empty, that is, before LoadUnits or LoadXML has added
			// anything.
			return InstanceLs[0];
		}
	}
	
	public static bool isFullLoad
	{
		get
		{
			// With a maximum of 3 and four instances (index 0 plus three), this is 3 >= 3, so
			// true.
			return ArmySystem.CapacityCurrent >= ArmySystem.CapacityMax;
		}
	}
	
	public static int CapacityCurrent
	{
		get
		{
			// Minus one leaves out the index-0 troop, so a list of 4 counts as 3.
			return ArmySystem.InstanceLs.Count - 1;
		}
	}
	
	public static int CapacityMax
	{
		get
		{
			return Technology.Build_Barrack_CapacityMax;
		}
	}
	
	/// <summary>
	/// Compares by class ID; each slot must be non-null or this throws.
	/// </summary>
	public static bool isTroopInTeam(int classID)
	{
		if (Position_Front.Base.UnitClassID == classID)
		{
			return true;
		}
		if (Position_Center.Base.UnitClassID == classID)
		{
			return true;
		}
		if (Position_Back.Base.UnitClassID == classID)
		{
			return true;
		}
		return false;
	}
	
	public static void LoadUnits()
	{
		ArmySystem.UnitLs.Clear();
		foreach (Data_Unit data_Unit in ArmySystem.main.LoadFields)
		{
			ArmySystem.UnitLs.Add(data_Unit);
		}
		// Succeeds only while InstanceLs is empty, since CreateNewTroop refuses class 1 otherwise;
		// if no class has ID 1, GetClassByID gives null and CreateNewTroop throws.
		ArmySystem.CreateNewTroop(ArmySystem.GetClassByID(1));
		ArmySystem.Position_Front = ArmySystem.InstanceLs[0];
		ArmySystem.Position_Center = ArmySystem.InstanceLs[0];
		ArmySystem.Position_Back = ArmySystem.InstanceLs[0];
	}
	
	public static void UnloadTextures()
	{
		for (int i = 0; i < ArmySystem.UnitLs.Count; i++)
		{
			Data_Unit data_Unit = ArmySystem.UnitLs[i];
			data_Unit.Unload();
			for (int j = 0; j < data_Unit.LvSkill.Count; j++)
			{
				data_Unit.LvSkill[j].Skill.Unload();
			}
		}
	}
	
	public static bool AnyTroopIsNew
	{
		get
		{
			foreach (ArmyInstance armyInstance in ArmySystem.InstanceLs)
			{
				// Instances with ID 0 are never reported as new.
				if (armyInstance.ID != 0)
				{
					if (!armyInstance.isRead)
					{
						return true;
					}
				}
			}
			return false;
		}
	}
	
	public static List<ArmyInstance> GetTroopsByType(TroopType type)
	{
		List<ArmyInstance> list = new List<ArmyInstance>();
		// Index 0 is always first whatever its type; the Contains check keeps it from being added
		// twice when its type matches.
		list.Add(ArmySystem.InstanceLs[0]);
		foreach (ArmyInstance armyInstance in ArmySystem.InstanceLs)
		{
			if (armyInstance.type == type)
			{
				if (!list.Contains(armyInstance))
				{
					list.Add(armyInstance);
				}
			}
		}
		return list;
	}
	
	public static List<Data_Unit> GetClassInfoByType(TroopType type)
	{
		List<Data_Unit> list = new List<Data_Unit>();
		foreach (Data_Unit data_Unit in ArmySystem.UnitLs)
		{
			if (data_Unit.isUnlock && data_Unit.type == type)
			{
				list.Add(data_Unit);
			}
		}
		return list;
	}
	
	public static Data_Unit GetClassByID(int id)
	{
		foreach (Data_Unit data_Unit in ArmySystem.UnitLs)
		{
			// First match wins; null when no class has the ID, which CreateNewTroop(int) passes
			// straight on.
			if (data_Unit.UnitClassID == id)
			{
				return data_Unit;
			}
		}
		return null;
	}
	
	public static ArmyInstance GetInstanceByID(int id)
	{
		foreach (ArmyInstance armyInstance in ArmySystem.InstanceLs)
		{
			if (armyInstance.ID == id)
			{
				return armyInstance;
			}
		}
		return null;
	}
	
	public static ArmyInstance CreateNewTroop(int ID)
	{
		return ArmySystem.CreateNewTroop(ArmySystem.GetClassByID(ID));
	}
	
	public static ArmyInstance CreateNewTroop(Data_Unit _base)
	{
		return ArmySystem.CreateNewTroop(_base, null);
	}
	
	public static ArmyInstance CreateNewTroop(Data_Unit _base, AffixRate rate)
	{
		// Allows one class-1 troop, created only into an empty list; the refusal returns null
		// before any unlock, affix or AutoID change.
		if (_base.UnitClassID == 1 && ArmySystem.InstanceLs.Count > 0)
		{
			return null;
		}
		ArmySystem.DoUnlockTroop(_base.UnitClassID);
		ArmyInstance armyInstance = new ArmyInstance(_base, rate);
		foreach (ArmySystem.HatcheryAffix hatcheryAffix in ArmySystem.main.HatcheryAffixList)
		{
			if (hatcheryAffix.Level <= Technology.Build_Hatchery_Level)
			{
				armyInstance.AddFixedAffix(hatcheryAffix.Affix);
			}
		}
		ArmySystem.InstanceLs.Add(armyInstance);
		
		// The statistic gets the count without the index-0 troop.
		InformationCollectionSystem.CollectionSetMax("MaxTroop", ArmySystem.InstanceLs.Count - 1);
		ArmySystem.AutoID++;
		return armyInstance;
	}
	
	public static bool isUnlockTroop(Data_Unit unit)
	{
		return ArmySystem.UnlockTroop.Contains(unit.UnitClassID);
	}
	
	public static void DeleteTroop(ArmyInstance troop)
	{
		bool flag = false;
		List<ArmyInstance> list = new List<ArmyInstance>();
		// Copies every instance except those whose ID matches, so all duplicates are removed and
		// InstanceLs becomes a new list; the formation slots are not touched.
		for(int i=0;i<ArmySystem.InstanceLs.Count;i++)
		{
			if (ArmySystem.InstanceLs[i].ID == troop.ID)
			{
				flag = true;
			}
			else
			{
				list.Add(ArmySystem.InstanceLs[i]);
			}
		}
		ArmySystem.InstanceLs = list;
		if (flag)
		{
			// Recorded once even when several instances shared the ID.
			InformationCollectionSystem.Collection("Expel", 1);
		}
	}
	
	public static void LoadXML(XmlNode xml)
	{
		// Appends to InstanceLs and merges into UnlockTroop without clearing either, so callers
		// clear first when a clean load is needed.
		ArmySystem.AutoID = (int)NodeXml.GetNodeVal(xml, "AutoID");
		int id = (int)NodeXml.GetNodeVal(xml, "Front");
		int id2 = (int)NodeXml.GetNodeVal(xml, "Center");
		int id3 = (int)NodeXml.GetNodeVal(xml, "Back");
		foreach (XmlNode node in NodeXml.GetNodes(xml, "Units/unit"))
		{
			ArmyInstance item = new ArmyInstance(node);
			ArmySystem.InstanceLs.Add(item);
		}
		// Entries that fail to parse are skipped, so "1,4,,7" yields 1, 4 and 7.
		string nodeVal = (string)NodeXml.GetNodeVal(xml, "UnlockTroop");
		string[] array = nodeVal.Split(new char[]
        {
            ','
        });
		foreach (string value in array)
		{
			int item2 = 0;
			if (int.TryParse(value, out item2))
			{
				if (!ArmySystem.UnlockTroop.Contains(item2))
				{
					ArmySystem.UnlockTroop.Add(item2);
				}
			}
		}
		// Slots are resolved only after every saved unit is in the list.
		ArmySystem.Position_Front = ArmySystem.GetInstanceByID(id);
		ArmySystem.Position_Center = ArmySystem.GetInstanceByID(id2);
		ArmySystem.Position_Back = ArmySystem.GetInstanceByID(id3);
	}
	
	public static NodeXml XmlData()
	{
		List<NodeXml> list = new List<NodeXml>();
		foreach (ArmyInstance armyInstance in ArmySystem.InstanceLs)
		{
			// The class-1 troop is not written; LoadUnits creates it.
			if (armyInstance.Base.UnitClassID != 1)
			{
				list.Add(armyInstance.XmlData());
			}
		}
		string text = string.Empty;
		foreach (int num2 in ArmySystem.UnlockTroop)
		{
			// Joins the IDs with commas and no trailing separator: 1, 4, 7 becomes "1,4,7".
			text += ((text.Length <= 0) ? (string.Empty + num2) : ("," + num2));
		}
		NodeXml node = new NodeXml("AutoID", ArmySystem.AutoID);
		// All three slots must be non-null here.
		NodeXml node2 = new NodeXml("Front", ArmySystem.Position_Front.ID);
		NodeXml node3 = new NodeXml("Center", ArmySystem.Position_Center.ID);
		NodeXml node4 = new NodeXml("Back", ArmySystem.Position_Back.ID);
		NodeXml node5 = new NodeXml("Units", list);
		NodeXml node6 = new NodeXml("UnlockTroop", text);
		return new NodeXml("Army", new NodeXml[]
        {
            node,
            node2,
            node3,
            node4,
            node5,
            node6
        });
	}
	
	private static void DoUnlockTroop(int id)
	{
		if (!ArmySystem.UnlockTroop.Contains(id))
		{
			ArmySystem.UnlockTroop.Add(id);

			// The statistic is set to the number of distinct unlocked classes.
			InformationCollectionSystem.CollectionSetMax("TroopCollect", ArmySystem.UnlockTroop.Count);
		}
	}
	
    public static bool ContainsClass(Data_Unit unit, string Pos)
    {
        bool result = false;
        // True when the unit is already the base of one of the other two slots, compared by
        // reference; any other Pos string gives false.
        switch (Pos)
        {
            case "Front":
                result = (ArmySystem.Position_Center.Base == unit || ArmySystem.Position_Back.Base == unit);
                break;
            case "Center":
                result = (ArmySystem.Position_Front.Base == unit || ArmySystem.Position_Back.Base == unit);
                break;
            case "Back":
                result = (ArmySystem.Position_Front.Base == unit || ArmySystem.Position_Center.Base == unit);
                break;
        }
        return result;
    }
    public static bool isUnlock(Data_Unit unit)
    {
        return UnlockTroop.Contains(unit.UnitClassID);
    }
	public static void Clear()
	{
		// Resets everything and then reseeds the class-1 troop and the slots through LoadUnits.
		ArmySystem.AutoID = 0;
		ArmySystem.UnlockTroop.Clear();
		ArmySystem.InstanceLs.Clear();
		ArmySystem.LoadUnits();
	}
    public static void Data_LoadFidles()
    {
        ArmySystem system = FindObjectOfType<ArmySystem>();
        // Must run before LoadUnits, which copies LoadFields into UnitLs.
        system.LoadFields = new List<Data_Unit>(Resources.LoadAll<Data_Unit>("GameData/UnitClass"));
    }
	[System.Serializable]
	public class HatcheryAffix
	{
		public int Level;	
		public GameAffix Affix;	
	}
}
