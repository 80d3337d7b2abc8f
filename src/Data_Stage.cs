/*
 * Holds one stage's layout and spawn tables and builds its contents at runtime. OnStageLoad copies
 * the StageEvent components under this object onto a separate StageEvents object, and OnStageEnd
 * destroys that object, so the two calls pair up. GetMonsterGroups draws MonsterCount enemies
 * through GetMonsters and splits them into MonsterGroupCount EnemyTeam objects. GetPropObjects
 * instantiates props and chests along the stage length, and the scale fields multiply damage on
 * what it spawns.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Data_Stage : MonoBehaviour
{
    public bool isButtonNext = false;
    public bool isFlip = false;

    private MapStyle ms;
    public string MapStyleFilePath;

    /// <summary>
    /// Calls Resources.Load on every read without checking the field, so ms only keeps the last
    /// loaded value for Unload to clear.
    /// </summary>
    public MapStyle GameMapStyle
    {
        get
        {
            ms = Resources.Load<MapStyle>(MapStyleFilePath);
            return ms;
        }
    }

    public void Unload()
    {
        ms = null;
    }

    public float Length = 80;
    public float ArmyStartPort = 0;
    private void Start()
    {
        // Keeps the stage at least one screen wide; GetPropObjects applies the same clamp again
        // before placing objects.
        if(Length < ViewInfo.ScreenWorldSize.x) { Length = ViewInfo.ScreenWorldSize.x; }
    }

    public float EnemyHpScale = 1f;
    public float EnemyAtkScale = 1f;
    public float TrapAtkScale = 1;
    public float PropAtkScale = 1;
    public bool isKillBossClear = true;

    [Serializable]
    public class StageMonster
    {
        public EnemyUnit enemy;
        public float weight;
    }
    public List<StageMonster> Monsters;

    [Serializable]
    public class OtherObj
    {
        public GameObject CreateObject;
        public Vector3 Offest;
        public StageLevel SpawnLevel;
        public float SpawnRate = 1.0f;
        /// <summary>
        /// Fraction of Length where the object is placed: 0.5 puts it at x = 40 on an 80-long
        /// stage, and Game.isFlip mirrors it to 1 - Xport.
        /// </summary>
        public float Xport = 0.5f;
    }

    [Serializable]
    public class FiexdMonster
    {
        public EnemyUnit enemy;
        public float MapPosition;
        public Vector2 Offest;

        public Drama PlayDramaOnDebut;
        public Drama PlayDramaOnDie;
    }

    [Serializable]
    public class TrapObj
    {
        public Trap CreateObject;
        public int CountMax;
        public int CountMin;
    }

    [Serializable]
    public class FiexdTrapObj
    {
        public float port;
        public GameObject CreateObject;

        public string Key;
    }

    [Serializable]
    public class StoryObj
    {
        public float port;
        public Drama Story;
    }

    [Serializable]
    public class SupportObj
    {
        public string Tag;
        public List<GameObject> CreateObject;
        public float YoffsetMin;
        public float YoffsetMax;
        public int CountMax;
        public int CountMin;
    }

    [Serializable]
    public class ChestObj
    {
        [Serializable]
        public class Chest
        {
            public GameObject ChestObject;
            public float Weight;
        }
        public List<Chest> CreateObject;
        public GameObject GetObject()
        {
            WeightDice<GameObject> obj = new WeightDice<GameObject>();
            foreach(Chest chest in CreateObject)
            {
                obj.Add(chest.ChestObject, chest.Weight);
            }
            return obj.Cast();
        }
        public Vector3 Offest;
        public StageLevel SpawnLevel;
        public float SpawnRate = 1.0f;
        public float Xport = 0.5f;
    }

    GameObject StageEventObject;

    public void OnStageLoad()
    {
        StageEventObject = new GameObject("StageEvents");
        // Passing true also picks up StageEvent components on inactive children. Each copy, not
        // the original, receives LoadStage, and the copies live until OnStageEnd destroys their
        // shared parent.
        StageEvent[] lis = GetComponentsInChildren<StageEvent>(true);
        foreach (StageEvent se in lis)
        {
            StageEvent cse = ComponentUtility.CopyComponent(se, StageEventObject);
            cse.LoadStage(this);
        }
    }

    public void OnStageEnd()
    {
        Destroy(StageEventObject);
    }

    public List<ValueSet> NpcStateTimeSetting = new List<ValueSet>();
    public int MonsterCount = 20;
    public int MonsterGroupCount = 5;
    public List<EnemyTeam> GetMonsterGroups()
    {
        List<EnemyTeam> MonsterGroups = new List<EnemyTeam>();

        List<EnemyUnit> AllMonsters = GetMonsters();
        int t = 0;
        for (int i = 0; i < MonsterGroupCount; i++)
        {
            GameObject MonsterGroup = new GameObject("Group");
            EnemyTeam team = MonsterGroup.AddComponent<EnemyTeam>();

            // Group size uses integer division before Mathf.Round, so the fraction is already
            // dropped. MonsterCount 22 and MonsterGroupCount 5 give 4 per group, and two drawn
            // units join no team.
            if (AllMonsters.Count >= Mathf.Round(MonsterCount / MonsterGroupCount))
            {
                for (int j = 0; j < Mathf.Round(MonsterCount / MonsterGroupCount); j++)
                {
                    // Picks a random remaining unit and removes it, so within this branch no unit
                    // joins two teams.
                    int index = UnityEngine.Random.Range(0, AllMonsters.Count);
                    team.AddUnit(AllMonsters[index]);
                    AllMonsters.RemoveAt(index);
                    t += 1;
                }
            }
            else
            {
                // When fewer units remain than the group size, this group receives every unit
                // still in the list.
                foreach (EnemyUnit unit in AllMonsters)
                {
                    team.AddUnit(unit);
                    t += 1;
                }
            }
            MonsterGroups.Add(team);
        }
        return MonsterGroups;
    }

    public List<GameObject> GetPropObjects(StageGroup Group, int StageLv)
    {
        float t = ViewInfo.ScreenWorldSize.x;
        Length = Mathf.Max(Length, t);

        List<GameObject> ret = new List<GameObject>();

        foreach (var prop in PropObjects)
        {
            // StageLevel.All passes every level; otherwise the entry spawns only when its level
            // equals StageLv cast to StageLevel.
            if (prop.SpawnLevel != StageLevel.All && prop.SpawnLevel != (StageLevel)StageLv)
            {
                continue;
            }
            // Rolls in the range 0 to 1 against SpawnRate: a rate of 1 always spawns, and 0.3
            // spawns about three times in ten.
            if (UnityEngine.Random.Range(0.0f, 1.0f) > prop.SpawnRate)
            {
                continue;
            }
            float port = Game.isFlip ? 1 - prop.Xport : prop.Xport;
            Vector3 Offest = prop.Offest;
            // Negates every axis of the offset, including y and z, alongside the mirrored port.
            if(Game.isFlip)
            {
                Offest *= -1;
            }

            // Example: Length 80, Xport 0.25 and flip give port 0.75, so x = 60 plus the negated
            // offset.
            Vector3 SpawnPosition = Vector3.right * (Length * port) + Offest;

            GameObject Prop = (GameObject)Instantiate(prop.CreateObject, SpawnPosition, prop.CreateObject.transform.rotation) as GameObject;
            
            foreach(DmgableObj dmg in Prop.GetComponentsInChildren<DmgableObj>())
            {
                // The damage scale is the stage value times the group value, e.g. 1.5 and 2 give 3
                // for every DmgableObj in the spawned hierarchy.
                dmg.SetDamageScale(PropAtkScale * Group.PropAtkScale);
            }
            Prop.SetActive(true);
            ret.Add(Prop);
        }
        
        foreach (ChestObj chest in GameChests)
        {
            if (chest.SpawnLevel != StageLevel.All && chest.SpawnLevel != (StageLevel)StageLv)
            {
                continue;
            }
            if (UnityEngine.Random.Range(0.0f, 1.0f) > chest.SpawnRate)
            {
                continue;
            }
            float port = Game.isFlip ? 1 - chest.Xport : chest.Xport;
            Vector3 Offest = chest.Offest;
            if (Game.isFlip)
            {
                Offest *= -1;
            }

            Vector3 SpawnPosition = Vector3.right * (Length * port) + Offest;

            // Each spawned chest first draws which prefab to use from its weighted Chest list
            // through GetObject, which builds a new WeightDice on every call.
            GameObject ChestObj = chest.GetObject();
            GameObject Prop = (GameObject)Instantiate(ChestObj, SpawnPosition, ChestObj.transform.rotation) as GameObject;

            foreach (DmgableObj dmg in Prop.GetComponentsInChildren<DmgableObj>())
            {
                dmg.SetDamageScale(PropAtkScale * Group.PropAtkScale);
            }
            Prop.SetActive(true);
            ret.Add(Prop);
        }

        return ret;
    }

    private List<EnemyUnit> GetMonsters()
    {
        List<EnemyUnit> ret = new List<EnemyUnit>();
        WeightDice<EnemyUnit> dice = new WeightDice<EnemyUnit>();
        foreach (StageMonster enemy in Monsters)
        {
            // Each Monsters entry sets its weight on the dice; the loop below then takes
            // MonsterCount draws from it.
            dice[enemy.enemy] = enemy.weight;
        }
        for (int i = 0; i < MonsterCount; i++)
        {
            ret.Add(dice.Cast());
        }
        return ret;
    }
    
    public List<OtherObj> PropObjects;
    public List<OtherObj> StageNpcs;
    public List<TrapObj> TrapObjects;
    public List<FiexdTrapObj> FiexdTrapObjects;
    public List<SupportObj> SupportObjects;
    public List<ChestObj> GameChests;
    public List<StoryObj> GameStorys;


    public List<FiexdMonster> FiexdMonsters;

    [Serializable]
    public class ValueSet
    {
        public string ValueName;
        public float ValueSetting;
    }
}
