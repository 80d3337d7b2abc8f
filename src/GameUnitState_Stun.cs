/*
 * Only holds a stun chance and a stun time as settings.
 */
using UnityEngine;

public class GameUnitState_Stun : GameUnitState {

    public float StunRate = 0.1f;
    public float StunTime = 1f;
}
