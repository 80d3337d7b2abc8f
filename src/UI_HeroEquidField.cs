/*
 * Holds the icon image and the equipment instance for one hero equipment slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_HeroEquidField : MonoBehaviour 
{
    public Image Icon;
    public EquipInstance Equip;


}
