/*
 * Hooks for finding a boss and starting a boss fight; both methods are empty.
 */
using UnityEngine;

public class OnBossFind
{
    public static void Main(EnemyBoss Boss) { }

    public static void OnBossStart(EnemyBoss Boss)
    {

    }
}
