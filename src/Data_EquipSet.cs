/*
 * Defines an equipment set: its member equips, and affixes tied to how many members are held.
 * EquipSetInfo builds a rich-text summary of the set for one class.
 */
using UnityEngine;
using System.Collections.Generic;

public class Data_EquipSet : ScriptableObject 
{
	public int ID;
	public List<Data_Equip> Equips;
	public List<EquipSetAffix> Affix;

	[System.Serializable]
	public class EquipSetAffix
	{
		public int EquipsCount;
		public GameAffix Affix;
	}

	public string EquipSetName
	{
		get { return Language.GetText(19000+ID); }
	}

	/// <summary>
	/// Membership is tested on the instance's Antetype, not the instance.
	/// </summary>
	public bool isEquipSet(EquipInstance equip)
	{
		return Equips.Contains(equip.Antetype);
	}

	/// <summary>
	/// Counts the set members the target has, matched by Antetype. Owned names are white and
	/// missing ones silver, and an empty string is returned when none are owned. Each affix line
	/// shows its required count and is white once reached. For example, with 2 owned, "(2)…" is
	/// white and "(4)…" silver.
	/// </summary>
	public string EquipSetInfo(Data_Class target)
	{
		int myCount = 0;

		List<string> nameLs = new List<string>();
		List<string> affixLs = new List<string>();

		foreach(var equipsdata in Equips)
		{
			bool check = false;
			foreach(var classEquip in target.Equips)
			{
				if(classEquip.Antetype==equipsdata)
				{
					check = true;
					break;
				}
			}

			if(check)
			{
				nameLs.Add(RichText.Color(equipsdata.BaseName,RichTextColor.white));
				myCount++;
			}
			else
			{
				nameLs.Add(RichText.Color(equipsdata.BaseName,RichTextColor.silver));
			}
		}

		if(myCount==0)
		{
			return string.Empty;
		}


		foreach(var equipsdata in Affix)
		{
			string affixinfo = "("+equipsdata.EquipsCount+")";
			affixinfo += equipsdata.Affix.GetInstance(0).GetInfo();
			if(equipsdata.EquipsCount<=myCount)
			{
				affixLs.Add(RichText.Color(affixinfo,RichTextColor.white));
			}
			else
			{
				affixLs.Add(RichText.Color(affixinfo,RichTextColor.silver));
			}
		}

		string str = RichText.Color(EquipSetName,RichTextColor.orange)+"\n";

		foreach(var item in nameLs)
		{
			str += item + "\n";
		}
		foreach(var item in affixLs)
		{
			str += item + "\n";
		}

		return str;
	}

}
