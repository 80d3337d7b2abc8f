/*
 * Declares an empty Unity component and a holder for a boss's maximum and current health.
 */
using UnityEngine;

public  class BossSystem :MonoBehaviour
{
}
public class GameBoss
{
    public float MaxHp;
    public float NowHp;
}
