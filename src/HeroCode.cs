/*
 * Reversibly scrambles text. Encode turns the string into UTF-8 Base64, swaps each adjacent
 * character pair, then runs len substitution rounds (two by default). Decode undoes these steps in
 * reverse with the same len and returns an empty string on any exception. Each round picks a table
 * and a shift at random, so equal inputs usually encode differently. The tables are instance
 * fields read through the static Main, which Awake sets, so a HeroCode component must have awoken
 * before any static call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HeroCode : MonoBehaviour
{
    static HeroCode Main;

    public string Table1 = "tTzJiQnSlPmG5hwOW/FZDxcI403e=vEC2+af sbdXAu1Kr78Hkp6gRVUoLN9yBjMqY";
    public string Table2 = "cQqj5RnyOUVsSH2mINweECp=Mo0gALkXBizJd8/bux3K1Z tGfvrPW+hD9l7YFTa46";
    public string Table3 = "OHn1ZY+oDlvtTgLVkSufMmUjrPaBeKw9RAhFC=QyxWNbI7q264dp0i5/GEX38zs cJ";
    public string Table4 = "ftiJaFHG8KP =l2AgecSqIoL7n5WZ+zvN0upVd3wsx/RyDjhEQ4bMTmBYX1rUO69Ck";

    static string Origin = "e+hvglIRY1Vbc d3D46H52Sy=CopWm7ENx0jG9/XwtLQZnuqaJFU8rTzAKMikfPBOs";
    /// <summary>
    /// Builds a new array on every access. The table index written into encoded text refers to this
    /// order, so reordering or editing the tables breaks decoding of earlier output.
    /// </summary>
    static string[] Table { get { return new string[] { Main.Table1, Main.Table2, Main.Table3, Main.Table4 }; } }

    void Awake()
    {
        Main = this;
    }

    public static string Encode(string s)
    {
        return Encode(s, 2);
    }
    /// <summary>
    /// Each round adds two characters, so with len 2 an empty string encodes to four characters.
    /// </summary>
    public static string Encode(string s, int len)
    {
        s = E_B64(s);
        var c = s.ToCharArray();
        c = Flip(c);
        c = E_Table(c, len);
        return new string(c);
    }
    public static string Decode(string s)
    {
        return Decode(s, 2);
    }
    public static string Decode(string s, int len)
    {
        try
        {
            var c = s.ToCharArray();
            c = D_Table(c, len);
            c = Flip(c);
            s = D_B64(new string(c));

            return s;
        }
        catch(Exception e)
        {
			Debug.Log("ERR:" + e);
            return string.Empty;
        }
    }


    /// <summary>
    /// Each character's Origin position is shifted by offset, wrapped, and looked up in the chosen
    /// table. The round then appends Origin[index], which names the table, and a check character at
    /// offset + index + total, where total sums the Origin positions of the new characters.
    /// </summary>
    static char[] E_Table(char[] s, int cnt)
    {
        for (int j = 0; j < cnt; j++)
        {
            int total = 0;
            int index = UnityEngine.Random.Range(0, Table.Length);
            int offset = UnityEngine.Random.Range(0, Origin.Length);
            string table = Table[index];
            char[] rtn = new char[s.Length + 2];

            for (int i = 0; i < s.Length; i++)
            {
                int c = IndexClamp(Origin.IndexOf(s[i]) + offset);
                rtn[i] = table[c];
                total += Origin.IndexOf(table[c]);
            }
            rtn[s.Length] = Origin[index];
            rtn[s.Length + 1] = Origin[IndexClamp(offset + index + total)];
            s = rtn;
        }

        return s;
    }
    static char[] D_Table(char[] s, int cnt)
    {
        for (int j = 0; j < cnt; j++)
        {
            int total = 0;
            int index = Origin.IndexOf(s[s.Length - 2]);

            for (int i = 0; i < s.Length - 2; i++)
            {
                total += Origin.IndexOf(s[i]);
            }
            // total repeats the encoder's sum over the same characters, so removing it and index
            // leaves offset. For example, index 1, offset 7 and total 100 give check position 108
            // wrapped, and 108 - 1 - 100 wraps back to 7.
            int offset = IndexClamp(Origin.IndexOf(s[s.Length - 1]) - index - total);
            string table = Table[index];
            char[] rtn = new char[s.Length - 2];

            for (int i = 0; i < s.Length - 2; i++)
            {
                int c = IndexClamp(table.IndexOf(s[i]) - offset);
                rtn[i] = Origin[c];
            }
            s = rtn;
        }

        return s;
    }
    static char[] Flip(char[] s)
    {
        char[] rtn = new char[s.Length];
        for (int i = 0; i < s.Length; i += 2)
        {
            rtn[i] = s[i + 1];
            rtn[i + 1] = s[i];
        }
        if (s.Length % 2 > 0) rtn[s.Length - 1] = s[s.Length - 1];
        return rtn;
    }

    static string E_B64(string s)
    {
        var bytes = System.Text.Encoding.UTF8.GetBytes(s);
        return System.Convert.ToBase64String(bytes);
    }
    static string D_B64(string s)
    {
        var bytes = System.Convert.FromBase64String(s);
        return System.Text.Encoding.UTF8.GetString(bytes);
    }

    /// <summary>
    /// Maps any integer into 0 to Origin.Length - 1. C#'s % keeps the sign of num, so -3 becomes
    /// Origin.Length - 3.
    /// </summary>
    static int IndexClamp(int num)
    {
        num %= Origin.Length;
        return num < 0 ? num + Origin.Length : num;
    }

    string RandomSort(string data)
    {
        string rtn = string.Empty;
        List<char> list = new List<char>(data.ToCharArray());

        while (list.Count > 0)
        {
            int r = UnityEngine.Random.Range(0, list.Count);
            rtn += list[r];
            list.RemoveAt(r);
        }

        return rtn;
    }

    /// <summary>
    /// Editor menu action that replaces each table with a random permutation of Origin. Output
    /// encoded with the old tables no longer decodes.
    /// </summary>
    [ContextMenu("ResetTable")]
    void ResetTable()
    {
        Table1 = RandomSort(Origin);
        Table2 = RandomSort(Origin);
        Table3 = RandomSort(Origin);
        Table4 = RandomSort(Origin);
    }
}
