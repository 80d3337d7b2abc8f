/*
 * Keeps the player's owned equipment in static per-slot lists and builds new items from template
 * data. Data_LoadFidles fills the scene instance's lists from Resources, and LoadAntetype copies
 * them into ID-keyed dictionaries and creates the ID-0 placeholder items. New items are made by
 * CreateEquip and routed by AddEquip either into their slot list or into FullEquips once that
 * slot's capacity is reached. XmlData, LoadXml and LoadXmlSync move the lists to and from save
 * data, and EquipValue sums the stats of an item and its affixes.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;
using System;

public class EquipSystem : MonoBehaviour 
{
	#region Static
	/// <summary>
	/// Cached scene instance behind main; the static members read inspector-assigned data through
	/// it.
	/// </summary>
	static EquipSystem _main;
	/// <summary>
	/// Indexed by star - 1 in GetExpTable, so it needs at least five entries.
	/// </summary>
	public List<EquipLevelExpTable> EquipLvExpTables = new List<EquipLevelExpTable>();
	/// <summary>
	/// Finds the EquipSystem in the scene on first use and reuses it afterwards; it stays null if
	/// no such object exists.
	/// </summary>
	static EquipSystem main
	{
		get
		{
			if(_main == null) { _main = FindObjectOfType<EquipSystem>(); }
			return _main;
		}
	}
	/// <summary>
	/// Templates that DoGetEquipOnDataInputE turns into owned items.
	/// </summary>
	public List<Data_Equip> GetEquipOnDataInputE = new List<Data_Equip>();
	public static void DoGetEquipOnDataInputE()
	{
		// Each template becomes a new item with no affixes, and AddEquip may put it in FullEquips
		// instead of its slot list.
		foreach(Data_Equip eq in main.GetEquipOnDataInputE)
		{
			AddEquip( CreateEquip(eq,0,0,false) );
		}
	}
	public void Btn_DoGetEquipOnDataInputE()
	{
		DoGetEquipOnDataInputE();
	}

	#endregion

	#region Get Count
	/// <summary>
	/// The minus one discounts the ID-0 placeholder that CreateNullEquip adds to Weapons.
	/// </summary>
	public static int CountWeapon { get{ return Weapons.Count - 1; }}
	/// <summary>
	/// Helmets and armors share one capacity, so both placeholders are subtracted.
	/// </summary>
	public static int CountArmor { get{ return Armors.Count + Helmets.Count - 2; }}
	/// <summary>
	/// Adornments and units share one capacity; the minus two removes their two placeholders.
	/// </summary>
	public static int CountAdornment { get{ return Adornments.Count + Units.Count - 2; }}
	#endregion

	#region Affix Tables
	public AffixTable _AffixTable_Weapon;
	public AffixTable _AffixTable_Helmet;
	public AffixTable _AffixTable_Armor;
	public AffixTable _AffixTable_Adronment;
	public AffixTable _AffixTable_Unit;
	public static AffixTable AffixTable_Weapon{ get{ return main._AffixTable_Weapon; }}
	public static AffixTable AffixTable_Helmet{ get{ return main._AffixTable_Helmet; }}
	public static AffixTable AffixTable_Armor{ get{ return main._AffixTable_Armor; }}
	public static AffixTable AffixTable_Adronment{ get{ return main._AffixTable_Adronment; }}
	public static AffixTable AffixTable_Unit{ get{ return main._AffixTable_Unit; }}
	#endregion

	#region Loaded Fields
	/// <summary>
	/// Filled by Data_LoadFidles and emptied again by LoadAntetype once copied into the
	/// dictionaries.
	/// </summary>
	public List<Data_EquipWeapon> LoadFields_Weapon = new List<Data_EquipWeapon>();
	public List<Data_EquipHelmet> LoadFields_Helmet = new List<Data_EquipHelmet>();
	public List<Data_EquipArmor> LoadFields_Armor = new List<Data_EquipArmor>();
	public List<Data_EquipAdornment> LoadFields_Adronment = new List<Data_EquipAdornment>();
	public List<Data_EquipUnit> LoadFields_Unit = new List<Data_EquipUnit>();
	#endregion

	#region Loaded Equips
	/// <summary>
	/// Owned items per slot. Each list can also hold the ID-0 placeholder, which the counts, the
	/// new-item checks and XmlData all exclude.
	/// </summary>
	public static List<EquipInstance_Weapon> Weapons = new List<EquipInstance_Weapon>();
	public static List<EquipInstance_Helmet> Helmets = new List<EquipInstance_Helmet>();
	public static List<EquipInstance_Aromr> Armors = new List<EquipInstance_Aromr>();
	public static List<EquipInstance_Adronment> Adornments = new List<EquipInstance_Adronment>();
	public static List<EquipInstance_Unit> Units = new List<EquipInstance_Unit>();
	/// <summary>
	/// Items that arrived while their slot was at capacity; AddEquip and the trash methods manage
	/// this list.
	/// </summary>
	public static List<EquipInstance> FullEquips = new List<EquipInstance>();
	#endregion

	#region Antetype
	/// <summary>
	/// Templates keyed by their ID, filled by LoadAntetype and read by the AddNew and GetAntetype
	/// methods.
	/// </summary>
	public static Dictionary<int, Data_EquipWeapon> Antetype_Weapons = new Dictionary<int, Data_EquipWeapon>();
	public static Dictionary<int, Data_EquipHelmet> Antetype_Helmet = new Dictionary<int, Data_EquipHelmet>();
	public static Dictionary<int, Data_EquipArmor> Antetype_Armor = new Dictionary<int, Data_EquipArmor>();
	public static Dictionary<int, Data_EquipAdornment> Antetype_Adornment = new Dictionary<int, Data_EquipAdornment>();
	public static Dictionary<int, Data_EquipUnit> Antetype_Unit = new Dictionary<int, Data_EquipUnit>();

	/// <summary>
	/// Must run after Data_LoadFidles. When two templates share an ID, the later one replaces the
	/// earlier. The loaded lists are then cleared, and the placeholders are created last because
	/// AddNewWeapon and the others look up ID 0 in these dictionaries.
	/// </summary>
	public static void LoadAntetype()
	{
		foreach(Data_EquipWeapon wp in main.LoadFields_Weapon)
		{
			Antetype_Weapons[wp.ID] = wp;
		}
		foreach(Data_EquipHelmet wp in main.LoadFields_Helmet)
		{
			Antetype_Helmet[wp.ID] = wp;
		}
		foreach(Data_EquipArmor wp in main.LoadFields_Armor)
		{
			Antetype_Armor[wp.ID] = wp;
		}
		foreach(Data_EquipAdornment wp in main.LoadFields_Adronment)
		{
			Antetype_Adornment[wp.ID] = wp;
		}
		foreach(Data_EquipUnit wp in main.LoadFields_Unit)
		{
			Antetype_Unit[wp.ID] = wp;
		}
		main.LoadFields_Weapon.Clear();
		main.LoadFields_Helmet.Clear();
		main.LoadFields_Armor.Clear();
		main.LoadFields_Adronment.Clear();
		main.LoadFields_Unit.Clear();
		CreateNullEquip();

	}

	/// <summary>
	/// Grants any template not yet owned (matched on LinkID) that qualifies, with 3 affixes at
	/// level 3. Weapons qualify as unlocked 1-star non-legend or unlocked 3-star legend. Armors and
	/// helmets qualify as 3-star legend whatever their Unlock flag. ID 0 is always excluded.
	/// </summary>
	public void GetAllWeapon()
	{
		foreach(Data_EquipWeapon wp in Antetype_Weapons.Values)
		{
			bool OneStar = wp.Star == 1 && !wp.isLegend && wp.ID != 0;
			bool ThreeStarLegend = wp.Star == 3 && wp.isLegend && wp.ID != 0;
			bool ishas = false;
			// Linear scan per template, so cost grows with templates times owned items.
			foreach(EquipInstance_Weapon Ei in Weapons)
			{
				if(Ei.LinkID == wp.ID) 
				{ 
					ishas = true; 
					break;
				}
			}
			if(!ishas)
			{
				if(OneStar || ThreeStarLegend)
				{
					if(wp.Unlock)
					{
						AddNewWeapon(wp.ID,3,3,false);
					}
				}
			}
		}

		foreach(Data_EquipArmor wp in Antetype_Armor.Values)
		{
			bool ThreeStarLegend = wp.Star == 3 && wp.isLegend && wp.ID != 0;
			
			bool ishas = false;
			foreach(EquipInstance_Aromr Ei in Armors)
			{
				if(Ei.LinkID == wp.ID) 
				{ 
					ishas = true; 
					break;
				}
			}
			if(!ishas)
			{
				if( ThreeStarLegend)
				{
					AddNewArmor(wp.ID,3,3,false);
				}
			}
		}

		foreach(Data_EquipHelmet wp in Antetype_Helmet.Values)
		{
			bool ThreeStarLegend = wp.Star == 3 && wp.isLegend && wp.ID != 0;
			
			bool ishas = false;
			foreach(EquipInstance_Helmet Ei in Helmets)
			{
				if(Ei.LinkID == wp.ID) 
				{ 
					ishas = true; 
					break;
				}
			}
			if(!ishas)
			{
				if( ThreeStarLegend)
				{
					AddNewHelmet(wp.ID,3,3,false);
				}
			}
		}
	}
	#endregion

	#region Null Equip
	/// <summary>
	/// Placeholders returned by the Get searches when an AutoID is not found. Each stays null if no
	/// template with ID 0 exists.
	/// </summary>
	public static EquipInstance_Weapon Null_Weapon;
	public static EquipInstance_Helmet Null_Helmet;
	public static EquipInstance_Aromr Null_Armor;
	public static EquipInstance_Adronment Null_Adronment;
	public static EquipInstance_Unit Null_Unit;
	public static void CreateNullEquip()
	{
		// These go through AddEquip, so each placeholder also occupies a slot list, which the
		// Count properties compensate for.
		Null_Weapon = AddNewWeapon(0,0,0,true);
		Null_Helmet = AddNewHelmet(0,0,0,true);
		Null_Armor = AddNewArmor(0,0,0,true);
		Null_Adronment = AddNewAdornment(0,0,0,true);
		Null_Unit = AddNewUnit(0,0,0,true);
	}
	#endregion

	#region Static Methods
	/// <summary>
	/// Matches the exact runtime type, so a subclass of these types returns false; FullEquips is
	/// not touched.
	/// </summary>
	public static bool Remove(EquipInstance equip)
	{
		if(equip.GetType() == typeof(EquipInstance_Weapon))
		{
			return Weapons.Remove(equip as EquipInstance_Weapon);
		}
		else if(equip.GetType() == typeof(EquipInstance_Helmet))
		{
			return Helmets.Remove(equip as EquipInstance_Helmet);
		}
		else if(equip.GetType() == typeof(EquipInstance_Aromr))
		{
			return Armors.Remove(equip as EquipInstance_Aromr);
		}
		else if(equip.GetType() == typeof(EquipInstance_Adronment))
		{
			return Adornments.Remove(equip as EquipInstance_Adronment);
		}
		else if(equip.GetType() == typeof(EquipInstance_Unit))
		{
			return Units.Remove(equip as EquipInstance_Unit);
		}
		return false;
	}
	/// <summary>
	/// The dictionary indexer throws KeyNotFoundException for an unknown ID.
	/// </summary>
	public static Data_EquipWeapon GetAntetype_Weapon(int id)
	{
		return Antetype_Weapons[id];
	}
	public static Data_EquipHelmet GetAntetype_Helment(int id)
	{
		return Antetype_Helmet[id];
	}
	public static Data_EquipArmor GetAntetype_Armor(int id)
	{
		return Antetype_Armor[id];
	}
	public static Data_EquipAdornment GetAntetype_Adornment(int id)
	{
		return Antetype_Adornment[id];
	}
	public static Data_EquipUnit GetAntetype_Unit(int id)
	{
		return Antetype_Unit[id];
	}

	#region Search
	/// <summary>
	/// Searches by the instance's AutoID, not its template LinkID, and falls back to the
	/// placeholder rather than null.
	/// </summary>
	public static EquipInstance_Weapon GetWeapon(int id)
	{
		foreach(EquipInstance_Weapon eq in Weapons)
		{
			if(eq.AutoID == id) return eq;
		}
		return Null_Weapon;
	}
	public static EquipInstance_Aromr GetArmor(int id)
	{
		foreach(EquipInstance_Aromr eq in Armors)
		{
			if(eq.AutoID == id) return eq;
		}
		return Null_Armor;
	}
	public static EquipInstance_Helmet GetHelment(int id)
	{
		foreach(EquipInstance_Helmet eq in Helmets)
		{
			if(eq.AutoID == id) return eq;
		}
		return Null_Helmet;
	}
	public static EquipInstance_Adronment GetAdronment(int id)
	{
		foreach(EquipInstance_Adronment eq in Adornments)
		{
			if(eq.AutoID == id) return eq;
		}
		return Null_Adronment;
	}
	public static EquipInstance_Unit GetUnit(int id)
	{
		foreach(EquipInstance_Unit eq in Units)
		{
			if(eq.AutoID == id) return eq;
		}
		return Null_Unit;
	}
	#endregion
	#region Full
	/// <summary>
	/// Helmet and armor checks share CountArmor. Adornments and every other type fall to
	/// CountAdornment, compared against MainData.MaxItemCount.
	/// </summary>
	public static bool isFull(EquipInstance equip)
	{
		if(equip.GetType() == typeof(EquipInstance_Weapon))
		{
			return CountWeapon >= MainData.MaxItemCount;
		}
		else if(equip.GetType() == typeof(EquipInstance_Helmet))
		{
			return CountArmor >= MainData.MaxItemCount;
		}
		else if(equip.GetType() == typeof(EquipInstance_Aromr))
		{
			return CountArmor >= MainData.MaxItemCount;
		}
		else if(equip.GetType() == typeof(EquipInstance_Adronment))
		{
			return CountAdornment >= MainData.MaxItemCount;
		}
		return CountAdornment >= MainData.MaxItemCount;
	}
	#endregion
	#region New
	public static bool AnyEquipIsNew
	{
		// Items with LinkID 0 are skipped, so placeholders never count as unread.
		get{ return AnyWeaponsIsNew || AnyArmorIsNew || AnyAdormentIsNew; }
	}
	public static bool AnyWeaponsIsNew
	{
		get 
		{
			foreach(EquipInstance_Weapon eq in EquipSystem.Weapons)
			{
				if(eq.LinkID != 0 && !eq.isRead) return true;
			}
			return false;
		}
	}
	public static bool AnyArmorIsNew
	{
		get 
		{
			foreach(EquipInstance_Helmet eq in EquipSystem.Helmets)
			{
				if(eq.LinkID != 0 && !eq.isRead) return true;
			}
			foreach(EquipInstance_Aromr eq in EquipSystem.Armors)
			{
				if(eq.LinkID != 0 && !eq.isRead) return true;
			}
			return false;
		}
	}
	public static bool AnyAdormentIsNew
	{
		get 
		{
			foreach(EquipInstance_Adronment eq in EquipSystem.Adornments)
			{
				if(eq.LinkID != 0 && !eq.isRead) return true;
			}
			foreach(EquipInstance_Unit eq in EquipSystem.Units)
			{
				if(eq.LinkID != 0 && !eq.isRead) return true;
			}
			return false;
		}
	}
	#endregion
	#region Add
	/// <summary>
	/// When the slot's capacity is reached the item goes to FullEquips instead of its slot list.
	/// Types not matched exactly are cast to EquipInstance_Unit.
	/// </summary>
	public static void AddEquip(EquipInstance equip)
	{
		if(isFull(equip))
		{
			FullEquips.Add(equip);
		}
		else if(equip.GetType() == typeof(EquipInstance_Weapon))
		{
			Weapons.Add((EquipInstance_Weapon)equip);
		}
		else if(equip.GetType() == typeof(EquipInstance_Helmet))
		{
			Helmets.Add((EquipInstance_Helmet)equip);
		}
		else if(equip.GetType() == typeof(EquipInstance_Aromr))
		{
			Armors.Add((EquipInstance_Aromr)equip);
		}
		else if(equip.GetType() == typeof(EquipInstance_Adronment))
		{
			Adornments.Add((EquipInstance_Adronment)equip);
		}
		else
		{
			Units.Add((EquipInstance_Unit)equip);
		}
	}

	/// <summary>
	/// Chooses the instance class and its affix table by the template's exact type; anything
	/// unmatched is built as a unit.
	/// </summary>
	public static EquipInstance CreateEquip(Data_Equip equip, int AffixCount,int AffixLv,bool isFixedAffixCnt)
	{
		if(equip.GetType() == typeof(Data_EquipWeapon))
		{
			return new EquipInstance_Weapon(equip,AffixCount,AffixLv,AffixTable_Weapon,isFixedAffixCnt);
		}
		else if(equip.GetType() == typeof(Data_EquipHelmet))
		{
			return new EquipInstance_Helmet(equip,AffixCount,AffixLv,AffixTable_Helmet,isFixedAffixCnt);
		}
		else if(equip.GetType() == typeof(Data_EquipArmor))
		{
			return new EquipInstance_Aromr(equip,AffixCount,AffixLv,AffixTable_Armor,isFixedAffixCnt);
		}
		else if(equip.GetType() == typeof(Data_EquipAdornment))
		{
			return new EquipInstance_Adronment(equip,AffixCount,AffixLv,AffixTable_Adronment,isFixedAffixCnt);
		}
		return new EquipInstance_Unit(equip,AffixCount,AffixLv,AffixTable_Unit,isFixedAffixCnt);
	}

	/// <summary>
	/// Returns null for an unknown template ID. Otherwise it returns the new item, even when
	/// AddEquip placed it in FullEquips.
	/// </summary>
	public static EquipInstance_Weapon AddNewWeapon(int AntetypeID, int AffixCount,int AffixLv,bool isFixedAffixCnt)
	{
		if(Antetype_Weapons.ContainsKey(AntetypeID))
		{
			EquipInstance_Weapon newWp = (EquipInstance_Weapon)CreateEquip(Antetype_Weapons[AntetypeID] , AffixCount, AffixLv, isFixedAffixCnt);
			AddEquip(newWp);
			return newWp;
		}
		return null;
	}
	public static EquipInstance_Helmet AddNewHelmet(int AntetypeID, int AffixCount,int AffixLv,bool isFixedAffixCnt)
	{
		if(Antetype_Helmet.ContainsKey(AntetypeID))
		{
			EquipInstance_Helmet newWp = (EquipInstance_Helmet)CreateEquip(Antetype_Helmet[AntetypeID] , AffixCount, AffixLv, isFixedAffixCnt);
			AddEquip(newWp);
			return newWp;
		}
		return null;
	}
	public static EquipInstance_Aromr AddNewArmor(int AntetypeID, int AffixCount,int AffixLv,bool isFixedAffixCnt)
	{
		if(Antetype_Armor.ContainsKey(AntetypeID))
		{
			EquipInstance_Aromr newWp = (EquipInstance_Aromr)CreateEquip(Antetype_Armor[AntetypeID] , AffixCount, AffixLv, isFixedAffixCnt);
			AddEquip(newWp);
			return newWp;
		}
		return null;
	}
	public static EquipInstance_Adronment AddNewAdornment(int AntetypeID, int AffixCount,int AffixLv,bool isFixedAffixCnt)
	{
		if(Antetype_Adornment.ContainsKey(AntetypeID))
		{
			EquipInstance_Adronment newWp = (EquipInstance_Adronment)CreateEquip(Antetype_Adornment[AntetypeID] , AffixCount, AffixLv, isFixedAffixCnt);
			AddEquip(newWp);
			return newWp;
		}
		return null;
	}
	public static EquipInstance_Unit AddNewUnit(int AntetypeID, int AffixCount,int AffixLv,bool isFixedAffixCnt)
	{
		if(Antetype_Unit.ContainsKey(AntetypeID))
		{
			EquipInstance_Unit newWp = (EquipInstance_Unit)CreateEquip(Antetype_Unit[AntetypeID] , AffixCount, AffixLv, isFixedAffixCnt);
			AddEquip(newWp);
			return newWp;
		}
		return null;
	}
	#endregion
	#region Data
	/// <summary>
	/// Clamps star to 1–5, so star 0 reads table 0 and star 7 reads table 4.
	/// </summary>
	public static EquipLevelExpTable GetExpTable(int star)
	{
		star = Mathf.Clamp(star,1,5);
		return main.EquipLvExpTables[star-1];
	}
	#endregion
	#endregion

	#region Fullpack
	public static void ClearTrash()
	{
		EquipSystem.FullEquips.Clear();
	}
	public static void AddTrash(EquipInstance t)
	{
		EquipSystem.FullEquips.Add(t);
	}
	public static void RemoveTrash(EquipInstance t)
	{
		EquipSystem.FullEquips.Remove(t);
	}
	#endregion

	#region Load / Save
	/// <summary>
	/// Restores the auto-ID counter and then each slot list. The node paths must match the names
	/// XmlData writes. Items are added directly, with no capacity check, and a malformed node
	/// throws out of the whole load.
	/// </summary>
	public static void LoadXml(XmlNode xml)
	{
		EquipInstance.MaxAutoID = (int)NodeXml.GetNodeVal(xml,"MaxAutoID");

		foreach(XmlNode node in NodeXml.GetNodes(xml, "Weapons/Equip"))
		{
			EquipInstance_Weapon newWp = new EquipInstance_Weapon(node);
			Weapons.Add(newWp);
		}
		foreach(XmlNode node in NodeXml.GetNodes(xml, "Armors/Equip"))
		{
			EquipInstance_Aromr newWp = new EquipInstance_Aromr(node);
			Armors.Add(newWp);
		}
		foreach(XmlNode node in NodeXml.GetNodes(xml, "Helmet/Equip"))
		{
			EquipInstance_Helmet newWp = new EquipInstance_Helmet(node);
			Helmets.Add(newWp);
		}
		foreach(XmlNode node in NodeXml.GetNodes(xml, "Adornment/Equip"))
		{
			EquipInstance_Adronment newWp = new EquipInstance_Adronment(node);
			Adornments.Add(newWp);
		}
		foreach(XmlNode node in NodeXml.GetNodes(xml, "Unit/Equip"))
		{
			EquipInstance_Unit newWp = new EquipInstance_Unit(node);
			Units.Add(newWp);
		}
	}

	/// <summary>
	/// Reused buffers that are cleared at the start of each XmlData call.
	/// </summary>
	static List<NodeXml> weaponLs = new List<NodeXml>();
	static List<NodeXml> helmentLs = new List<NodeXml>();
	static List<NodeXml> armorLs = new List<NodeXml>();
	static List<NodeXml> adronmentLs = new List<NodeXml>();
	static List<NodeXml> unitLs = new List<NodeXml>();
	/// <summary>
	/// Placeholders (LinkID 0) are left out, so only real items are saved. MaxAutoID is stored as
	/// well so new AutoIDs continue past the loaded ones.
	/// </summary>
	public static NodeXml XmlData()
	{
		weaponLs.Clear();
		helmentLs.Clear();
		armorLs.Clear();
		adronmentLs.Clear();
		unitLs.Clear();

		foreach(EquipInstance_Weapon eq in Weapons)
		{
			if(eq.LinkID != 0) weaponLs.Add(eq.XmlData());
		}
		foreach(EquipInstance_Helmet eq in Helmets)
		{
			if(eq.LinkID != 0) helmentLs.Add(eq.XmlData());
		}
		foreach(EquipInstance_Aromr eq in Armors)
		{
			if(eq.LinkID != 0) armorLs.Add(eq.XmlData());
		}
		foreach(EquipInstance_Adronment eq in Adornments)
		{
			if(eq.LinkID != 0) adronmentLs.Add(eq.XmlData());
		}
		foreach(EquipInstance_Unit eq in Units)
		{
			if(eq.LinkID != 0) unitLs.Add(eq.XmlData());
		}

		NodeXml nM = new NodeXml("MaxAutoID",(ValueBase)EquipInstance.MaxAutoID);

		NodeXml nW = new NodeXml("Weapons",weaponLs);
		NodeXml nA = new NodeXml("Armors",armorLs);
		NodeXml nH = new NodeXml("Helmet",helmentLs);
		NodeXml nAD = new NodeXml("Adornment",adronmentLs);
		NodeXml nU = new NodeXml("Unit",unitLs);
		
		NodeXml n = new NodeXml("Equips",new NodeXml[]{
			nM,
			nW,nA,nH,nAD,nU
		});
		
		return n;
	}
	#endregion

	#region Clear
	/// <summary>
	/// Also removes the placeholders from the lists while the Null_ fields keep their references.
	/// FullEquips is left as it is.
	/// </summary>
	public static void Clear()
	{
		Weapons.Clear();
		Armors.Clear();
		Helmets.Clear();
		Adornments.Clear();
		Units.Clear();
		EquipInstance.MaxAutoID = 1;
	}
	#endregion

	#region Load XML Single
	/// <summary>
	/// Coroutine form of LoadXml that yields one frame after every fifth item. The counter runs
	/// across all slots, so with 12 weapons it yields after items 5 and 10, and the armors continue
	/// from 12.
	/// </summary>
	public static IEnumerator LoadXmlSync(XmlNode xml)
	{
		EquipInstance.MaxAutoID = (int)NodeXml.GetNodeVal(xml,"MaxAutoID");
		
		int count = 0;
		foreach(XmlNode node in NodeXml.GetNodes(xml, "Weapons/Equip"))
		{
			AddXmlNodeWeapon(node);

			count ++;
			if(count % 5 == 0) yield return 0;
		}
		foreach(XmlNode node in NodeXml.GetNodes(xml, "Armors/Equip"))
		{
			AddXmlNodeAromr(node);

			count ++;
			if(count % 5 == 0) yield return 0;
		}
		foreach(XmlNode node in NodeXml.GetNodes(xml, "Helmet/Equip"))
		{
			AddXmlNodeHelmet(node);

			count ++;
			if(count % 5 == 0) yield return 0;
		}
		foreach(XmlNode node in NodeXml.GetNodes(xml, "Adornment/Equip"))
		{
			AddXmlNodeAdronment(node);

			count ++;
			if(count % 5 == 0) yield return 0;
		}
		foreach(XmlNode node in NodeXml.GetNodes(xml, "Unit/Equip"))
		{
			AddXmlNodeUnit(node);

			count ++;
			if(count % 5 == 0) yield return 0;
		}
	}

	/// <summary>
	/// A node that fails to parse is logged and skipped, so one bad entry doesn't abort the
	/// coroutine.
	/// </summary>
	private static void AddXmlNodeWeapon(XmlNode xml)
	{
		try
		{
			EquipInstance_Weapon newWp = new EquipInstance_Weapon(xml);
			Weapons.Add(newWp);
		}
		catch(System.Exception e)
		{
			Debug.LogError(e.ToString());
		}
	}
	private static void AddXmlNodeAromr(XmlNode xml)
	{
		try
		{
			EquipInstance_Aromr newWp = new EquipInstance_Aromr(xml);
			Armors.Add(newWp);
		}
		catch(System.Exception e)
		{
			Debug.LogError(e.ToString());
		}
	}
	private static void AddXmlNodeHelmet(XmlNode xml)
	{
		try
		{
			EquipInstance_Helmet newWp = new EquipInstance_Helmet(xml);
			Helmets.Add(newWp);
		}
		catch(System.Exception e)
		{
			Debug.LogError(e.ToString());
		}
	}
	private static void AddXmlNodeAdronment(XmlNode xml)
	{
		try
		{
			EquipInstance_Adronment newWp = new EquipInstance_Adronment(xml);
			Adornments.Add(newWp);
		}
		catch(System.Exception e)
		{
			Debug.LogError(e.ToString());
		}
	}
	private static void AddXmlNodeUnit(XmlNode xml)
	{
		try
		{
			EquipInstance_Unit newWp = new EquipInstance_Unit(xml);
			Units.Add(newWp);
		}
		catch(System.Exception e)
		{
			Debug.LogError(e.ToString());
		}
	}
	#endregion

	#region Load Prefab Data
	/// <summary>
	/// Looks up the scene object directly without setting _main, and replaces the lists wholesale
	/// with every asset of each type under its Resources folder.
	/// </summary>
	public static void Data_LoadFidles()
	{
		EquipSystem ES = FindObjectOfType<EquipSystem>();
		ES.LoadFields_Weapon = new List<Data_EquipWeapon>(Resources.LoadAll<Data_EquipWeapon>("GameData/Equips/Weapons"));
		ES.LoadFields_Helmet = new List<Data_EquipHelmet>(Resources.LoadAll<Data_EquipHelmet>("GameData/Equips/Helmets"));
		ES.LoadFields_Armor  = new List<Data_EquipArmor>(Resources.LoadAll<Data_EquipArmor>("GameData/Equips/Armors"));
		ES.LoadFields_Adronment = new List<Data_EquipAdornment>(Resources.LoadAll<Data_EquipAdornment>("GameData/Equips/Adornment"));
		ES.LoadFields_Unit = new List<Data_EquipUnit>(Resources.LoadAll<Data_EquipUnit>("GameData/Equips/Unit"));
	}
	#endregion

}

/// <summary>
/// Accumulated stat bonuses from an item's base values and its affixes.
/// </summary>
public class EquipValue
{
	public float B_HP = 0;
	public float B_HPR = 0;
	public Damage B_DMG = new Damage(0,0);
	public int B_Socket = 0;

	public float P_HP=0;
	public float P_DMG=0;
	public float P_ATKSPD=0;
	public float P_DEF=0;
	public float P_MOV=0;
	public float P_DASH=0;
	public float P_GF=0;
	public float P_IF=0;
	public float P_EF=0;
	public float P_HPR=0;
	public float P_MPR=0;
	public float P_CDR=0;
	public float P_TroopCdr = 0;
	public float P_ManaReduce = 0;
	public float P_SkillPower=0;
	public float P_Dodge = 0;

	public float P_UNT_ATK = 0;
	public float P_UNT_DEF = 0;
	public float P_UNT_ATKSPD = 0;

	static Dictionary<string,int> pz;
	public EquipValue()
	{
	}
	/// <summary>
	/// Base values are added first, then each affix.
	/// </summary>
	public EquipValue(EquipInstance equip)
	{
		EquipBase(equip);
		Affix(equip.Affix);
	}
	/// <summary>
	/// Only the army's affixes count here; there are no base values.
	/// </summary>
	public EquipValue(ArmyInstance armyinstance)
	{
		Affix(armyinstance.AllAffixs);
	}

	public void EquipBase(EquipInstance equip)
	{
		// ValueDef is added to P_DEF linearly here, while affixes combine P_DEF multiplicatively.
		B_DMG += equip.ValueDmg;
		P_DEF += equip.ValueDef;
		P_SkillPower += equip.ValueSkillPower;
		P_Dodge += equip.ValueDodge;
	}

	/// <summary>
	/// Each affix's AffixString is a comma-separated list of tags, and the tag at index j uses
	/// Values[j]. For example, "P_HP,P_MOV" with values [0.1, 0.05] adds 0.1 to P_HP and 0.05 to
	/// P_MOV. Unknown tags are ignored.
	/// </summary>
	public void Affix(List<GameAffixInstance> affixLs)
	{
		for(int i = 0 ;i < affixLs.Count ; i ++)
		{
			GameAffixInstance a = affixLs[i];
			string[] targ = a.Link.AffixString.Split(',');
			for(int j = 0; j < targ.Length ; j ++)
			{
				switch(targ[j])
				{
				// B_DMG builds a Damage from two consecutive values starting at the tag's index.
				case "B_DMG":					B_DMG += new Damage(a.Values[j],a.Values[j+1]);break;
				case "B_HP":						B_HP += a.Values[j];break;
				case "B_HPR":						B_HPR += a.Values[j];break;
				case "B_Socket":				B_Socket += (int)a.Values[j];break;
				case "P_HP":						P_HP += a.Values[j];break;
				case "P_ATKSPD":				P_ATKSPD += a.Values[j];break;
				// Combines as 1 − (1 − a)(1 − b), so two 20% and 30% bonuses give 1 − 0.8 × 0.7 =
				// 0.44 instead of 0.5, and the result stays below 1 while each value is below 1.
				case "P_DEF":					P_DEF = 1f - ((1f - P_DEF) * (1f - a.Values[j]));break;
				case "P_DMG":						P_DMG += a.Values[j];break;
				case "P_MOV":					P_MOV += a.Values[j];break;
				case "P_DASH":					P_DASH += a.Values[j];break;
				case "P_GF":						P_GF += a.Values[j];break;
				case "P_IF":						P_IF += a.Values[j];break;
				case "P_EF":						P_EF += a.Values[j];break;
				case "P_HPR":					P_HPR += a.Values[j];break;
				case "P_MPR":					P_MPR += a.Values[j];break;
				case "P_CDR":					P_CDR = 1f - ((1f - P_CDR) * (1f - a.Values[j]));break;
				case "P_TroopCdr" : 			P_TroopCdr = 1f - ((1f - P_TroopCdr) * (1f - a.Values[j]));break;
				case "P_ManaReduce" :			P_ManaReduce = 1f - ((1f - P_ManaReduce) * (1f - a.Values[j]));break;
				case "P_SkillPower":			P_SkillPower = 1f - ((1f - P_SkillPower) * (1f - a.Values[j]));break;
				case "P_Dodge":					P_Dodge = 1f - ((1f - P_Dodge) * (1f - a.Values[j]));break;

				case "P_UNT_ATK":					P_UNT_ATK += a.Values[j];break;
				case "P_UNT_DEF":					P_UNT_DEF += a.Values[j];break;
				case "P_UNT_ATKSPD":				P_UNT_ATKSPD += a.Values[j];break;
				}
			}
		}
	}

	/// <summary>
	/// Modifies the left operand in place and returns it, so a += b mutates a. Multiplicative
	/// fields combine as in Affix, and P_SkillPower is summed here.
	/// </summary>
	public static EquipValue operator + (EquipValue a ,  EquipValue b)
	{
		a.B_DMG += b.B_DMG;						 
		a.B_HP += b.B_HP;						 
		a.B_HPR += b.B_HPR;						 
		a.B_Socket += b.B_Socket;						 
		a.P_HP += b.P_HP;						 
		a.P_DMG += b.P_DMG;						 
		a.P_ATKSPD += b.P_ATKSPD;				 
		a.P_DEF = 1f - ((1f - a.P_DEF) * (1f - b.P_DEF));
		a.P_MOV += b.P_MOV;						 
		a.P_DASH += b.P_DASH;					 
		a.P_GF += b.P_GF;						 
		a.P_IF += b.P_IF;						 
		a.P_EF += b.P_EF;						 
		a.P_HPR += b.P_HPR;						 
		a.P_MPR += b.P_MPR;						 
		a.P_CDR = 1f - ((1f - a.P_CDR) * (1f - b.P_CDR));

		a.P_ManaReduce = 1f - ((1f - a.P_ManaReduce) * (1f - b.P_ManaReduce));
		a.P_TroopCdr = 1f - ((1f - a.P_TroopCdr) * (1f - b.P_TroopCdr));
		a.P_Dodge = 1f - ((1f - a.P_Dodge) * (1f - b.P_Dodge));
		a.P_SkillPower += b.P_SkillPower;        

		a.P_UNT_ATK += b.P_UNT_ATK;
		a.P_UNT_DEF += b.P_UNT_DEF;		 
		a.P_UNT_ATKSPD += b.P_UNT_ATKSPD;

		return a;	 
	}
}
