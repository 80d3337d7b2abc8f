/*
 * Static record of the one egg being fed: its type and how many items it has received. Hatch
 * creates a troop once the count reaches the egg's Demand, clears the egg and saves. LoadXml and
 * XmlData persist both values.
 */
using UnityEngine;
using System.Xml;

public class EggSystem {

	public static Data_ItemEgg CurrentEgg;
	public static int CurrentItemCount;

	public static void DeleteEgg()
	{
		CurrentEgg = null;
		CurrentItemCount = 0;
	}

	public static bool isHatchable{
		get{
		if (CurrentEgg == null)
			return false;
		
		return CurrentItemCount >= CurrentEgg.Demand;
		}
	}

	/// <summary>
	/// Fills the count up to Demand so that Hatch succeeds; CurrentEgg must be set.
	/// </summary>
	public static void Podan()
	{
		CurrentItemCount = CurrentEgg.Demand;
	}

	public static ArmyInstance Hatch()
	{
		if (!isHatchable)
			return null;

		Data_Unit TroopData = CurrentEgg.GetTroop();
		// The troop is created from the egg's troop data and affix rate before the egg is cleared.
		ArmyInstance TroopInstance = ArmySystem.CreateNewTroop(TroopData, CurrentEgg.EggAffixRate);
		DeleteEgg();

		InformationCollectionSystem.Collection("HatchEgg" , 1);

		MainData.SaveXml ();
		return TroopInstance;
	}

	public static void LoadXml(XmlNode xml)
	{
		int itemID = (int)NodeXml.GetNodeVal (xml,"Egg");
		if (itemID > -1) {
			CurrentEgg = (Data_ItemEgg)ItemSystem.GetAntetype(itemID);
		}
		CurrentItemCount = (int)NodeXml.GetNodeVal (xml,"Count");
	}

	public static NodeXml XmlData()
	{
		// Writes -1 when there is no egg, which LoadXml treats as no egg.
		NodeXml id = new NodeXml ("Egg",(CurrentEgg != null? CurrentEgg.ID:-1));
		NodeXml count = new NodeXml ("Count", CurrentItemCount);

		return new NodeXml ("Egg", new NodeXml[]{id,count});
	}

	public static void Clear()
	{
		DeleteEgg ();
	}
}
