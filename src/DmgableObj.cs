/*
 * Touchable object holding a scalable Damage and exposing its sibling GameUnitValue component.
 */
using UnityEngine;

public class DmgableObj : TouchableObject
{
    public Damage Dmg;

    public GameUnitValue Value { get { return GetComponent<GameUnitValue>(); } }

    public void SetDamageScale(float scale)
    {
        Dmg = Dmg * scale;
    }
}
