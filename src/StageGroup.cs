/*
 * A sequence of stages with enemy scaling factors, music and clear rewards. GetNextStage advances
 * StageCount and picks the next stage, and isStageEnd reports when the run is over. In random mode
 * it draws from Stages, switches to random boss stages after the second stage if any exist, and
 * uses a weighted draw from FimStages on every sixth stage. In fixed mode it steps through Stages
 * in order and then returns a boss stage. OnStageStart resets the count, and OnStageClear records
 * information keys, takes an item and queues a drama.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StageGroup : MonoBehaviour
{
    public float EnemyHpScale = 1;
    public float EnemyAtkScale = 1;
    public float TrapAtkScale = 1;
    public float PropAtkScale = 1;
    public string CardName;
    private Sprite _GroupCard;

    public string Bgm = "Go";
    public bool BgmNoneStop;

    public List<Data_Stage> BossStages;
    public List<Data_Stage> Stages;
    private Data_Stage BossStage
    {
        get { return BossStages[UnityEngine.Random.Range(0, BossStages.Count)]; }
    }
    [SerializeField]
    public List<FimSetting> FimStages;
    [Serializable]
    public class FimSetting
    {
        public Data_Stage Stage;
        public float Weight = 1;
    }
    public bool isRandomStage = true;
    public StageGroup NextGroup;

    [NonSerialized]
    public int StageCount = 0;
    public int DemandItemCount = 10;
    public Data_Item DemandItem;
    public InformationCollection AddCompleteInfo;
    public Data_Item DelItemOnStageClear;
    public Drama PlayDramaOnStageClearBackHome;
    public bool isLoadSkill = true;
    public bool isLocK_UIPosition;
    public string[] ClearICKey;
    public StageGroupType GroupType = StageGroupType.MainLine;
    public enum StageGroupType
    {
        MainLine,Hunting,Expedition,Legend,Rift
    }

    public Sprite GroupCard
    {
        get
        {
            if (_GroupCard == null)
            {
                _GroupCard = Resources.Load<Sprite>(CardPath);
                if (_GroupCard == null)
                    _GroupCard = Resources.Load<Sprite>("Error");
            }
            return _GroupCard;
        }
    }
    public void Unload()
    {
        if (_GroupCard != null)
            _GroupCard = null;
    }
    string CardPath
    {
        get { return "Art/MapCard/" + CardName; }
    }

    bool isFimStage
    {
        get
        {
            // In random mode with fim entries, counts 6, 12, 18 and so on use the weighted draw.
            if (StageCount == 0 || FimStages.Count == 0 || !isRandomStage || StageCount % 6 != 0)
                return false;
            else
                return true;
        }
    }

    public bool isStageEnd
    {
        get
        {
            // Random mode without bosses never ends here. Random mode with bosses ends at count 4.
            // Fixed mode ends at Stages.Count plus one if there are bosses, e.g. after count 4 for
            // three stages.
            bool isLastStageIsBossStage = isRandomStage && BossStages.Count == 0;
            bool isHaveBossStage = isRandomStage && BossStages.Count > 0;
            int normalStageCount = Stages.Count + (BossStages.Count>0?1:0);
            if (isHaveBossStage)
                normalStageCount = 4;
            if (StageCount == normalStageCount && !isLastStageIsBossStage)
                return true;
            else
                return false;
        }
    }
    public void OnStageStart()
    {
        StageCount = 0;
    }
    public void OnStageClear()
    {
        if (AddCompleteInfo != null)
            InformationCollectionSystem.Collection(AddCompleteInfo.Key, 1);
        foreach (var k in ClearICKey)
            InformationCollectionSystem.Collection(k, 1);
        if (DelItemOnStageClear != null)
            ItemSystem.CostItem(DelItemOnStageClear.ID, 1);
        if (PlayDramaOnStageClearBackHome != null)
            DramaSystem.SetPlayAtHome(PlayDramaOnStageClearBackHome);
    }
    public Data_Stage GetNextStage()
    {
        StageCount++;
        if (isFimStage)
        {
            WeightDice<Data_Stage> dice = new WeightDice<Data_Stage>();
            foreach (var f in FimStages)
                dice.Add(f.Stage, Mathf.Max(0.001f, f.Weight));
            return dice.Cast();
        }
        else if (isRandomStage)
        {
            // From count 3 on, every pick is a boss stage.
            if (BossStages.Count > 0 && StageCount >2)
                return BossStage;
            return Stages[UnityEngine.Random.Range(0, Stages.Count)];
        }
        else
        {
            if (StageCount > Stages.Count)
                return BossStage;
            // StageCount is 1-based after the increment, so count 1 picks Stages[0].
            return Stages[StageCount - 1];

        }
    }
}
