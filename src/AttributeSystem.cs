/*
 * Declares three enums: a two-way horizontal direction, four factions and sixteen attribute labels
 * whose positions follow the numbering in the summary.
 */
using UnityEngine;

public enum Direction2D
{
    RightToLeft,
    LeftToRight
}

public enum Faction
{
    Enemy, //0
    Ally, //1
    Demon, //2
    Darky //3
}

/// <summary>
/// 0:Trap會觸發所有地雷/1:Bomb會引爆地雷/2:Fire會觸發死神符初次傷害/3:Water會沖滅篝火/4:Light會觸發浮游炮初次傷害/5:Dark會觸發巡弋飛彈初次傷害/
/// 6:Physical套用堅甲術/7:Melee套用近戰模式/8:Remote套用個人技-狙擊瞄準/9:Poison/10:BossKiller/11:Food為食物類别/12:Death會引爆死靈塔.and.擊殺Boss回收的魔石數量增加/
/// 13:Skill會觸發與Attack/14:Ice/15:Transformation變身技能/
/// </summary>
public enum AttributeLabels
{
    /// <summary>
    /// Member order sets each label's integer, so inserting a label shifts every later index listed
    /// in the summary.
    /// </summary>
    Trap,Bomb,Fire,Water,Light,Dark,Physical,Melee,Remote,Poison,BossKiller,Food,Death,Skill,Ice,Transformation
}
