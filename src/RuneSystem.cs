/*
 * A scene singleton spawns random runes from two prefab lists through the object pool. It tracks
 * each spawned instance in a static list so that Remove and Clear can return them to the pool.
 * Start must have run before CreateRune or CreateRareRune, since both read Main.
 */
using UnityEngine;
using System.Collections.Generic;

public class RuneSystem : MonoBehaviour
{
    private static RuneSystem Main;
    public List<Rune> Runes = new List<Rune>();
    public List<Rune> RareRunes = new List<Rune>();
    static List<Rune> InScene = new List<Rune>();
    private void Start()
    {
        Main = this;
    }

    public static void CreateRune(Vector3 pos)
    {
        var rune = Main.Runes[UnityEngine.Random.Range(0, Main.Runes.Count)];
        GameObject obj = ObjectPool.Create(rune.gameObject, pos);
        obj.SetActive(true);
        // rune is rebound to the pooled instance, so the list holds the scene object and not the
        // prefab.
        rune = obj.GetComponent<Rune>();
        

        InScene.Add(rune);
    }
    public static void CreateRareRune(Vector3 pos)
    {
        var rune = Main.RareRunes[UnityEngine.Random.Range(0, Main.RareRunes.Count)];
        GameObject obj = ObjectPool.Create(rune.gameObject, pos);
        obj.SetActive(true);
        rune = obj.GetComponent<Rune>();

        InScene.Add(rune);
    }



    public static void Remove(Rune rune)
    {
        InScene.Remove(rune);
        rune.GetComponent<ObjectPoolRecovery>().Kill();
    }
    public static void Clear()
    {
        // Each instance is killed inside the loop, and the list is emptied only afterward. This
        // avoids changing the list while it is being enumerated.
        foreach (var r in InScene)
            r.GetComponent<ObjectPoolRecovery>().Kill();
        InScene.Clear();
    }
}
