/*
 * Declares enums for skill target side, falling symbol shapes, troop categories and weapon kinds.
 */
using System;

public enum TargetType
{
    Ally, Enemy, All
}

public enum FallingSymbolType
{
    Single, LinkHead, LinkTail, Long
}

public enum TroopType
{
    Fight,
    Element,
    Special
}

public enum WeaponType
{
    Other, Greatsword, SwdAndShield, Bow, Spear, Fork, Wand, Hammer, Axe, Dagger
}
