/*
 * Spawns stage support props and tracks them in a static list. LoadSupporObject instantiates
 * random counts from the stage data and scales each DmgableObj by the stage and group
 * PropAtkScale. It then shuffles the list and spreads the props evenly along the stage. AddObject
 * and PlayingAdd add objects during play under Main's transform, so Start must have run first;
 * Clear empties the list and destroys every child.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PropSystem : MonoBehaviour
{
    static PropSystem Main;
    static List<GameObject> ObjectList = new List<GameObject>();
    /// <summary>
    /// Layers sit at z ≥ 10 or z ≤ -10, so these prop depths of 6 and -9.9 fall in the gap between
    /// them.
    /// </summary>
    static float SupporObjectLayer = 6f;
    static float SupporObjectTopLayer = -9.9f;
	// Use this for initialization
	void Start () {
        Main = this;
	}
	public void LoadSupporObject(Data_Stage stage, StageGroup Group)
	{
        foreach (Data_Stage.SupportObj obj in stage.SupportObjects)
        {
            // The +1 makes CountMax inclusive: 1 and 3 give 1, 2 or 3.
            int count = UnityEngine.Random.Range(obj.CountMin, obj.CountMax + 1);
            for (int i = 0; i < count; i++)
            {
                GameObject Prefab = obj.CreateObject[UnityEngine.Random.Range(0, obj.CreateObject.Count)];
                GameObject newObject = (GameObject)Instantiate(Prefab);
                foreach(var dmg in newObject.GetComponentsInChildren<DmgableObj>())
                {
                    dmg.SetDamageScale(stage.PropAtkScale * Group.PropAtkScale);
                }                
                // Only the height is final here (random offset + 2); x and z are set after the
                // shuffle.
                newObject.transform.position = Vector3.up *(UnityEngine.Random.Range(obj.YoffsetMin, obj.YoffsetMax) + 2);
                ObjectList.Add(newObject);
            }
        }
        // ObjectList is static, so objects still in it from AddObject or earlier loads are
        // shuffled and re-spaced too.
        RandomSort();
        float viewLength = ViewInfo.ScreenWorldSize.x;
        // The last screen-width of the stage is left out, unless the stage is no longer than one
        // view.
        float StageLength = stage.Length - viewLength;
        if (StageLength <= 0)
        {
            StageLength = stage.Length;
        }
        // N props split the length into N+1 gaps: length 80 with 3 props gives slots at 20, 40 and
        // 60.
        float enemySpace = StageLength / (ObjectList.Count + 1);
        int SpaceBase = 1;
        foreach (GameObject obj in ObjectList)
        {
            float randomX = enemySpace * (SpaceBase);
            if(!Game.isFlip)
            {
                // When not flipped, x moves right by 16 and jitters up to ±30% of a gap; slot 40
                // with gap 20 lands between 50 and 62.
                randomX += 16;
                randomX += (enemySpace * UnityEngine.Random.Range(-1f, 1f) * 0.3f);//隨意位移
            }else{
                randomX -= (enemySpace * UnityEngine.Random.Range(-1f, 1f) * 0.3f);//隨意位移
            }            
            Vector3 pos = new Vector3(randomX , obj.transform.position.y , SupporObjectLayer);
            obj.transform.position = pos;
            obj.transform.parent = transform;
            SpaceBase += 1;
        }
	}
    /// <summary>
    /// Taking a random remaining element each time gives every order the same chance.
    /// </summary>
    public void RandomSort()
    {
        var ObjectList_new = new List<GameObject>();
        while (ObjectList.Count > 0)
        {
            int randomIndex = UnityEngine.Random.Range(0, ObjectList.Count);
            ObjectList_new.Add(ObjectList[randomIndex]);
            ObjectList.RemoveAt(randomIndex);
        }
        PropSystem.ObjectList = ObjectList_new;
    }
    /// <summary>
    /// 在地圖上新增一物件
    /// </summary>
    /// <param name="isTopLayer">在地圖上最前層還是最後層</param>
    public static GameObject AddObject(GameObject Obj, Vector3 pos ,bool isTopLayer)
    {
        GameObject newObject = (GameObject)Instantiate(Obj.gameObject);
        // Game.main with its Stage and Group must already be set.
        float scale = Game.main.Stage.PropAtkScale * Game.main.Group.PropAtkScale;
        foreach (var dmg in newObject.GetComponentsInChildren<DmgableObj>())
        {
            dmg.SetDamageScale(scale);
        }        
        if (isTopLayer)
            pos.z = SupporObjectTopLayer;
        else
            pos.z = SupporObjectLayer;
        newObject.transform.position = pos;
        newObject.transform.parent = Main.transform;
        // Activated so that clones of inactive templates still appear.
        newObject.SetActive(true);
        ObjectList.Add(newObject);
        return newObject;
    }
    public static void PlayingAdd(GameObject obj)
    {
        ObjectList.Add(obj);
        obj.transform.SetParent(Main.transform);
    }
    public void Clear()
    {
        ObjectList.Clear();
        // Every child is destroyed, including ones never added to ObjectList.
        foreach (Transform t in this.transform)
            Destroy(t.gameObject);
    }

}
