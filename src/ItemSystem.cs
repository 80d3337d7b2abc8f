/*
 * Tracks the inventory in three static lists: normal stacks, quest items held once each, and
 * overflow stacks that did not fit the warehouse. LoadAntetype loads item definitions into a
 * dictionary by ID, and it has to run before any lookup, add or load. AddItem splits counts into
 * stacks capped by each definition's MaxCount. CostItem removes every stack of an ID and re-adds
 * the remainder. ItemInstance stores counts in a split, scaled form that is checked on every read.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System;

using UnityEngine.UI;

public class ItemSystem : MonoBehaviour {

	public static List<ItemInstance> Items = new List<ItemInstance>();    //item
	public static List<ItemInstance> QuestItem = new List<ItemInstance>(); //questitem
	/// <summary>
	/// Receives stacks allocated while Items is at warehouse capacity; AddItem reports failure
	/// while this list is non-empty.
	/// </summary>
	public static List<ItemInstance> FullItem = new List<ItemInstance>(); //discard

	public Text DebugText;

	private static Dictionary<int, Data_Item> Antetype = new Dictionary<int, Data_Item>();
	public void LoadAntetype(){
		foreach (Data_Item item in Resources.LoadAll<Data_Item>("GameData/Items")){
			// A later asset with the same ID overwrites the earlier one.
			Antetype[item.ID] = item;
		}
	}
	
	public static void UnloadTextures(){
		foreach (Data_Item item in Antetype.Values){
			item.Unload();
		}
	}

	public static Data_Item GetAntetype(int id){
		if (Antetype.ContainsKey(id)){
			return Antetype[id];
		}else{
			return null;
		}
	}
	
	public static List<int> GetAntetypeIdLs(){
		List<int> ret = new List<int>();
		foreach (int id in Antetype.Keys){
			ret.Add(id);
		}
		return ret;
	}

	public static bool AddItem(int id, int count){
		// Zero or negative counts succeed without touching any list.
		if (count <= 0){
			return true;
		}
		Data_Item item = GetAntetype(id);
		if (item == null) {
			return false;
		}
		// A quest item is kept once whatever the count, so adding 5 of one stores a single
		// instance with count 1.
		if (IsQuestItem(id)){
			AddQuestItem(item);
			return true;
		}else{
			return AddItem(item, count);
		}
	}
	private static void AddQuestItem(Data_Item item){
		if (!ContainQuestItem(item.ID)){
			QuestItem.Add(new ItemInstance(item, 1));
		}
	}
	public static bool AnyNormalItemIsNew{
		get{
			foreach (ItemInstance item in Items){
				if (!item.isRead){
					return true;
				}
			}
			return false;
		}
	}
	public static bool AnyQuestIsNew{
		get{
			foreach (ItemInstance item in QuestItem){
				if (!item.isRead){
					return true;
				}
			}
			return false;
		}
	}
	public static bool AnyItemIsNew{
		get{
			if (AnyNormalItemIsNew){
				return true;
			}else if (AnyQuestIsNew){
				return true;
			}else{
				return false;
			}
		}
	}

	public static bool ContainsEgg(){
		foreach (ItemInstance item in Items){
			if (item.Link.GetType() == typeof(Data_ItemEgg)){
				return true;
			}
		}
		return false;
	}
	private static bool AddItem(Data_Item item, int count){
		int id = item.ID;
		// Existing stacks are topped up first. With MaxCount 99, a stack of 90 and a count of 30,
		// the stack rises to 99 and 21 remain.
		if (ContainItem(id)){
			foreach (ItemInstance itemins in Items){
				if (itemins.Link == item){
					if (itemins.Count < itemins.Link.MaxCount){
						if (count <= itemins.Link.MaxCount - itemins.Count){
							itemins.Count += count;
							return true;
						}else{ //overcount
							count -= itemins.Link.MaxCount - itemins.Count;
							itemins.Count = itemins.Link.MaxCount;
						}
					}
				}
			}
		}	
		
		// The remaining count becomes full stacks plus one remainder stack. For example, 21 with
		// MaxCount 99 gives no full stack and one stack of 21, while 250 gives two stacks of 99
		// and one of 52.
		for (int i = 0; i < (count - (count % item.MaxCount)) / item.MaxCount; i++){
			AllocationItem(item, item.MaxCount);
		}
		if (count % item.MaxCount != 0){
			AllocationItem(item, count % item.MaxCount); //allocation left item
		}
		
		// Checks the whole overflow list, so leftovers from earlier calls also make this return
		// false.
		return FullItem.Count == 0;
	}
	private static void AllocationItem(Data_Item item, int count){
		if (isFull){
			FullItem.Add(new ItemInstance(item, count));
		}else{
			Items.Add(new ItemInstance(item, count));
		}
	}
	public static bool isFull{
		get{
			return Items.Count >= Technology.Build_Warehouse_CapacityMax;
		}
	}
	private static void RemoveItem(ItemInstance item){
		Items.Remove(item);
	}

	public static void RemoveQuestItem(int id){
		List<ItemInstance> RemoveQueue = new List<ItemInstance>();
		foreach (ItemInstance item in QuestItem){
			if (item.Link.ID == id){
				RemoveQueue.Add(item);
			}
		}
		foreach (ItemInstance item in RemoveQueue){
			QuestItem.Remove(item);
		}
	}

	/// <summary>
	/// Any positive cost removes the quest item once the available total has been checked. The
	/// total still includes quest copies, because ItemCount also sums QuestItem.
	/// </summary>
	public static bool CostItem(int id, int CostCount){
		int cnt = ItemCount(id);
		if (CostCount > cnt){
			return false;
		}

		if (CostCount > 0){
			RemoveQuestItem(id);
		}
		// Example: stacks of 99 and 20 give 119, and costing 30 leaves 89. Both stacks are removed
		// and one new stack of 89 is added, which starts unread. For a quest item the count is 1,
		// so costing 1 leaves 0 and nothing is re-added.
		int re = cnt - CostCount;

		List<ItemInstance> RemoveQueue = new List<ItemInstance>();
		foreach (ItemInstance item in Items){
			if (item.Link.ID == id){
				RemoveQueue.Add(item);
			}
		}
		foreach (ItemInstance item in RemoveQueue){
			RemoveItem(item);
		}
		
		AddItem(id, re);
		return true;
	}

	public static bool ContainItem(int id){
		foreach (ItemInstance item in Items){
			if (item.Link.ID == id){
				return true;
			}
		}
		return false;
	}

	public static bool ContainQuestItem(int id){
		foreach (ItemInstance item in QuestItem){
			if (item.Link.ID == id){
				return true;
			}
		}
		return false;
	}

	public static int ItemCount(int id){
		int cnt = 0;
		foreach (ItemInstance item in Items){
			if (item.Link.ID == id){
				cnt += item.Count;
			}
		}
		foreach (ItemInstance item in QuestItem){
			if (item.Link.ID == id){
				cnt += item.Count;
			}
		}
		return cnt;
	}
	
	public static void LoadXml(XmlNode xml){
		foreach (XmlNode node in NodeXml.GetNodes(xml, "Items/Item")){
			ItemInstance item = new ItemInstance(node);
			// Quest-flagged definitions are skipped here and restored only from the QuestItems
			// section. Entries whose ID no longer has a definition are dropped.
			if (item.Link != null && !item.Link.ImportantItems){
				Items.Add(item);
			}
		}
		foreach (XmlNode node in NodeXml.GetNodes(xml, "QuestItems/Item")){
			ItemInstance item = new ItemInstance(node);
			if (item.Link != null){
				QuestItem.Add(item);
			}
		}
	}

	public static bool IsQuestItem(int id){
		// Throws for an unknown ID because GetAntetype then returns null; AddItem checks the
		// definition before calling this.
		return GetAntetype(id).ImportantItems;
	}

	public static NodeXml XmlData(){
		List<NodeXml> ls = new List<NodeXml>();
		foreach (ItemInstance item in ItemSystem.Items){
			ls.Add(item.XmlData());
		}
		
		NodeXml ItemsNode = new NodeXml("Items", ls);

		List<NodeXml> qls = new List<NodeXml>();
		foreach (ItemInstance item in QuestItem){
			qls.Add(item.XmlData());
		}
		
		NodeXml Quest = new NodeXml("QuestItems", qls);

		// The item list node is named apart from the static Items field.
		return new NodeXml("ItemSys", ItemsNode, Quest);
	}

	public static void Clear(){
		Items.Clear();
		ClearTrash();
		QuestItem.Clear();
	}
	
	public static void ClearTrash(){
		FullItem.Clear();
	}
	
	public static void RemoveTrash(ItemInstance t){
		FullItem.Remove(t);
	}
	
	public static void AddTrash(ItemInstance t){
		FullItem.Add(t);
	}

	public static void Data_LoadFidles(){

	}

	public static void OnGetCompetence(string competence){
		foreach (Data_Item item in Antetype.Values){
			// Compares exact types, so each matching definition whose pass name equals competence
			// is added once.
			if (item.GetType() == typeof(Data_ItemUnlockStage)){
				Data_ItemUnlockStage stageitem = (Data_ItemUnlockStage)item;
				if (stageitem.UnlockPackage.ToString() == competence){
					AddItem(item.ID, 1);
				}
			}
		}
	}

	public static Sprite GetPassItemImage(string competence){
		foreach (Data_Item item in Antetype.Values){
			if (item.GetType() == typeof(Data_ItemUnlockStage)){
				Data_ItemUnlockStage stageitem = (Data_ItemUnlockStage)item;
				
				string itemName = stageitem.UnlockPackage.ToString();
				Debug.Log(competence + " " + itemName);
				if (itemName == competence){
					return item.DisplayIcon;
				}
			}
		}

		return Resources.Load<Sprite>("Error");
	}
}

public class ItemInstance{
	public Data_Item Link;

	private int[] Data = new int[3];
	public int Count{
		get{
			// The count is held as two random parts scaled by 17 and -19, plus a plain copy in
			// Data[2]. Reading divides the parts back, sums them and calls HaHa_IamCheater when
			// the sum differs from the copy.
			int rc = Data[0] / 17 + Data[1] / -19;
			if (Data[2] != rc){
				HeroG_Process.HaHa_IamCheater("Item-" + Link.ID + "_Set=" + Data[2]);
			}
			return rc;
		}
		set{
			Data[2] = value;

			Data[0] = UnityEngine.Random.Range(0, value);
			Data[1] = value - Data[0];
			Data[0] *= 17;
			Data[1] *= -19;
		}
	}

	public bool isRead;

	public ItemInstance(Data_Item item, int count){
		Link = item;
		Count = count;
	}

	public ItemInstance(XmlNode xml){
		Link = ItemSystem.GetAntetype(NodeXml.GetNodeVal(xml, "ID"));
		Count = NodeXml.GetNodeVal(xml, "Count");
		string r = NodeXml.GetNodeVal(xml, "Read");
		// XmlData saves this as 1 or 0; any other text reads as unread.
		isRead = r == "1";
	}

	public void Read(){
		isRead = true;
	}

	public NodeXml XmlData(){
		NodeXml id = new NodeXml("ID", Link.ID);
		NodeXml count = new NodeXml("Count", Count);
		NodeXml read = new NodeXml("Read", isRead? 1:0);
		return new NodeXml("Item", id, count, read);
 	}

}
