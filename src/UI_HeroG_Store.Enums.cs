/*
 * Declares the store's tab tags and a single unlock package identifier.
 */
using UnityEngine;
using UnityEngine.UI;

public enum UI_HeroG_StoreTag
{
   all,
   recommend,
   egg,
   material,
   equip,
    stage
}

public enum HeroG_UnlockPackage
{
    HeroG_Package00
}
