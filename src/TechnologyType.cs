/*
 * Lists four technology categories: army, hero, facility and special.
 */
using UnityEngine;

public enum TechnologyType
{
    Army,Hero,Facility, Special
}
