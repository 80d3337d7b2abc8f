/*
 * When a rune is picked up, attaches its buff effect half a unit above each living ally; a rune
 * without an effect does nothing.
 */
using UnityEngine;

public class OnRuneGet : MonoBehaviour
{
    public static void Main(Rune rune)
    {
        if (rune.UnitBuffEffect != null)
        {
            foreach (var unit in Allys.Units)
            {
                if (!unit.isDead)
                {
                    GameEffect.Attach(rune.UnitBuffEffect, unit, Vector3.up * 0.5f);
                }
            }
        }
    }
}
