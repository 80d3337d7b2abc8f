/*
 * Extends the item data with an egg picture and a weighted troop list. GetTroop builds a fresh
 * WeightDice from Troops on each call and returns its Cast result.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
public class Data_ItemEgg : Data_Item
{
    public AffixRate EggAffixRate;


    public string EggTextureName;

    private Texture2D _DisplayEgg;

    public Texture2D DisplayEgg
    {
        get
        {
            // Loads from Art/ItemIcon/ plus EggTextureName and keeps the result once it is
            // non-null. A failed load falls back to the Error texture.
            if (_DisplayEgg == null)
            {
                _DisplayEgg = Resources.Load<Texture2D>(EggPath);
                if (_DisplayEgg == null)
                {
                    _DisplayEgg = Resources.Load<Texture2D>("Error");
                }
            }
            return _DisplayEgg;
        }
    }

    public override void Unload()
    {
        base.Unload();
        // Dropping the cached reference makes the next DisplayEgg read load the texture again.
        if (_DisplayEgg != null) { _DisplayEgg = null; }
    }

    string EggPath
    {
        get { return "Art/ItemIcon/" + EggTextureName; }
    }

    [Serializable]
    public class Troop
    {
        public Data_Unit troop;
        public float weight = 1.0f;
    }


    public List<Troop> Troops = new List<Troop>();

    public Data_Unit GetTroop()
    {
        WeightDice<Data_Unit> Ran = new WeightDice<Data_Unit>();
        foreach(Troop troop in Troops)
        {
            Ran.Add(troop.troop, troop.weight);
        }
        return Ran.Cast();
    }
    public int Demand = 10;
}
