/*
 * Keeps a static registry of monster book entries keyed by ID, filled when LoadMonsterBook copies
 * the inspector list LoadFields, which Data_LoadFidles can fill from Resources. Awake must set
 * Main before LoadMonsterBook runs, since that method reads Main.LoadFields rather than its own
 * instance. Saved progress is written by XmlData as a books node that holds only entries with
 * kills. LoadXML reads it back and updates only IDs already in the registry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class MonsterBookSystem : MonoBehaviour
{
    static MonsterBookSystem Main;
    /// <summary>
    /// One dictionary for the whole process, shared by all static methods; it outlives any single
    /// component instance.
    /// </summary>
    public static Dictionary<int, MonsterBook> Books = new Dictionary<int, MonsterBook>();
    public List<MonsterBook> LoadFields = new List<MonsterBook>();
    /// <summary>
    /// Shared buffer returned by MonsterList; each call clears and refills it, so a list kept from
    /// an earlier call changes too.
    /// </summary>
    static List<MonsterBook> ActiveList=new List<MonsterBook>();

    public void LoadMonsterBook()
    {
        foreach (var book in Main.LoadFields)
        {
            // Indexer assignment rather than Add, so a duplicate ID replaces the earlier entry
            // instead of throwing.
            Books[book.ID] = book;
            book.OnLoad();
        }
    }

    public static void UnloadTexture()
    {
        foreach (var r in Books.Values)
            r.Unload();
    }
    void Awake()
    {
        Main = this;
    }

    public static List<MonsterBook> MonsterList(EnemyLevelType type)
    {
        ActiveList.Clear();
        foreach (var r in Books.Values)
        {
            if (r.Monster == null)
                continue;
            // Only entries of the requested type that have been killed at least once are listed.
            if (type == r.EnemyType && r.KillCount >= 1)
                ActiveList.Add(r);
        }
        return ActiveList;
    }

    public static void LoadXML(XmlNode xml)
    {
        var nodes = NodeXml.GetNodes(xml, "books/M");
        foreach (var node in nodes)
        {
            int val = NodeXml.GetNodeVal(node, "id");
            // IDs in the save that are not registered are skipped silently.
            if (Books.ContainsKey(val))
                Books[val].LoadXML(node);
        }
    }
    public static NodeXml XmlData()
    {
        List<NodeXml> nodes = new List<NodeXml>();

        foreach (var book in Books.Values)
        {
            if (book.KillCount != 0)
                nodes.Add(book.XmlData());
        }
        NodeXml nodes1 = new NodeXml("books", nodes);
        return new NodeXml("MonsterBook", nodes1);
    }

    public static void Clear()
    {
        foreach (var book in Books.Values)
        {
            // Entries stay in the dictionary; each one just has OnLoad run again.
            book.OnLoad();
        } 
    }

    public static void KillEnemy(MonsterBook book)
    {
        // Capped at 999, so an entry already at 999 stays at 999.
        book.KillCount = Mathf.Min(book.KillCount + 1, 999);
    }


    public static void Data_LoadFidles()
    {
        var main = FindObjectOfType<MonsterBookSystem>();
        main.LoadFields = new List<MonsterBook>(Resources.LoadAll<MonsterBook>("GameData/MonsterBook"));
    }
}
