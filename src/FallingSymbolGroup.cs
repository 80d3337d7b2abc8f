/*
 * A configured pattern of notes. SymbolLs returns fresh clones of the entries, either in the set
 * order or as a random sequence of the requested size. Length counts the track slots the pattern
 * uses. GetGroup finds a group by GameObject name and caches it in a static dictionary.
 * AddFallingSystem hands the group to FallingSystem.main.
 */
using System.Collections.Generic;
using UnityEngine;

public class FallingSymbolGroup : MonoBehaviour
{
    public bool isRandom = false;
    public float ReactionTimeMin = 0.5f;
    public float ReactionTimeMax = 0.5f;
    /// <summary>
    /// Each read draws a new float between the min and max.
    /// </summary>
    public float ReactionTime { get { return Random.Range(ReactionTimeMin, ReactionTimeMax); } }
    public float NoteSpaceTime = 1.0f;
    public List<FallingSymbolQueue> symbols = new List<FallingSymbolQueue>();

    public int RandomNoteLenMin = 1;
    public int RandomNoteLenMax = 4;

    public int RandomLengthMin = 5;
    public int RandomLengthMax = 5;
    
    public FallingSymbolRespond AddFallingSystem(GameUnitValue val, Data_Skill skill)
    {
        return FallingSystem.main.AddSymbolGroup(this,val,skill);
    }


    /// <summary>
    /// A Single counts 1 slot, a LinkTail counts 0, and other types count length plus 1. For
    /// example, Single, then LinkHead with length 2, then LinkTail gives 1 + 3 + 0 = 4.
    /// </summary>
    public float Length
    {
        get
        {
            float length = 0;
            foreach(FallingSymbolQueue tt in symbols)
            {
                FallingSymbolQueue hh = tt;
                if (hh.type == FallingSymbolType.Single)
                    length++;
                else if (hh.type != FallingSymbolType.LinkTail)
                    length += hh.length + 1;
            }
            return length;
        }
    }
    
    static Dictionary<string, FallingSymbolGroup> groups = new Dictionary<string, FallingSymbolGroup>();

    public static FallingSymbolGroup GetGroup(string groupName)
    {
        if (groups.ContainsKey(groupName) == false)
        {
            foreach (FallingSymbolGroup tt in FindObjectsOfType<FallingSymbolGroup>())
            {
                if (tt.name == groupName)
                {
                    groups[groupName] = tt;
                    break;
                }
            }
        }
        // If no object has the name, nothing is stored, and the indexer throws
        // KeyNotFoundException.
        return groups[groupName];
    }
    
    public List<FallingSymbolQueue> SymbolLs()
    {
        List<FallingSymbolQueue> ls = new List<FallingSymbolQueue>();
        if (isRandom)
        {
            // The integer Random.Range excludes its max, so the +1 makes RandomLengthMax
            // reachable.
            int length = Random.Range(RandomLengthMin, RandomLengthMax+1);
            for(int i = 0; i < length; i++)//随机构成一组符号 
            {
                FallingSymbolQueue tt = symbols[Random.Range(0, symbols.Count)].Clone();

                // A Single drawn as the first entry gets length 1. Every other entry gets a random
                // length from RandomNoteLenMin to RandomNoteLenMax.
                if(tt.type == FallingSymbolType.Single && ls.Count == 0)
                {
                    tt.length = 1;
                }
                else{
                    tt.length = Random.Range(RandomNoteLenMin, RandomNoteLenMax + 1);
                }

                // A LinkHead uses two of the requested count. With a count of 5, a LinkHead drawn
                // last at i 4 is still added, and then the loop ends.
                if (tt.type == FallingSymbolType.LinkHead)
                    i++;

                ls.Add(tt);
            }
        }
        else
        {
            for(int i = 0;i<symbols.Count;i++)
            {
                FallingSymbolQueue tt = symbols[i].Clone();
                ls.Add(tt);
            }
        }
        return ls;
    }
}

[System.Serializable]
public class FallingSymbolQueue
{
    public FallingSymbolEvent symbol;
    public FallingSymbolType type;
    public float length;
    public FallingSymbolRespond respond;
    public FallingSymbolQueue(FallingSymbolEvent s,FallingSymbolType t,float l)
    {
        symbol = s;
        type = t;
        length = l;
    }

    /// <summary>
    /// The copy shares the symbol reference, and respond is left unset.
    /// </summary>
    public FallingSymbolQueue Clone()
    {
        return new FallingSymbolQueue(symbol, type, length);
    }
}
