/*
 * Holds the item and equipment drop tables for one object and hands them to ItemDropSystem at a
 * given point or at the object's own position.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GameItemDrop : MonoBehaviour
{
	public List<GameDrop_Item> Items = new List<GameDrop_Item>();
	public List<GameDrop_Equip> Equips = new List<GameDrop_Equip>();

	public void Drop(Vector3 pos)
	{
		ItemDropSystem.Drop(this, pos);
	}

	public void Drop()
	{
		Drop(transform.position);
	}
}

[Serializable]
public class GameDrop_Item : GameDrop
{
	public List<Data_Item> DropItem;
}

/// <summary>
/// Adds affix count and level settings to the equipment entries.
/// </summary>
[Serializable]
public class GameDrop_Equip : GameDrop
{
	public int AffixCnt;
	public int AffixLv;
	public List<Data_Equip> DropEquip;
}
