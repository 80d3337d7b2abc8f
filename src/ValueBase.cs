/*
 * Wraps one string and converts it implicitly to and from int, float, bool, string and arrays of
 * those four. Scalars are written as their ToString text and read with int.Parse, float.Parse or
 * the bool rule. Arrays are written as "[a,b,c]" and are read only when the text starts with "["
 * and ends with "]"; otherwise the result is an empty array.
 */
using System;
using System.Collections.Generic;
using Meltenix.Transcoding;

public class ValueBase
{
    protected string Value;
    public ValueBase(string v)
    {
        Value = v;
    }
    public override string ToString()
    {
        return Value;
    }
    public bool Contains(string s)
    {
        return Value.Contains(s);
    }
    /// <summary>验证传入的值是否属于ValueBase类</summary>
    public static bool isValueBase(System.Object obj)
    {
        System.Type t = obj.GetType();
        // Lists exactly the nine types that have conversions in both directions. Any other type
        // returns false, including other numeric types such as double.
        return t == typeof(float) || t == typeof(bool) || t == typeof(int) || t == typeof(string) ||
            t == typeof(float[]) || t == typeof(bool[]) || t == typeof(int[]) || t == typeof(string[]) ||
            t == typeof(Url);
    }

    static bool ArrayCheck(string data)
    {
        if (data[0] == '[' && data[data.Length - 1] == ']')
        {
            return true;
        }
        return false;
    }
    static string ArrayString(string data)
    {
        return "[" + data + "]";
    }

    public static implicit operator int(ValueBase d)
    {
        // int.Parse throws on text that is not a whole number.
        return int.Parse(d.Value);
    }
    public static implicit operator ValueBase(int d)
    {
        return new ValueBase(d + string.Empty);
    }

    public static implicit operator string(ValueBase d)
    {
        return d.Value;
    }
    public static implicit operator ValueBase(string d)
    {
        return new ValueBase(d);
    }

    public static implicit operator float(ValueBase d)
    {
        // A single float is parsed and written with the current culture, while the float[]
        // conversions use InvariantCulture.
        return float.Parse(d.Value);
    }
    public static implicit operator ValueBase(float d)
    {
        return new ValueBase(d + string.Empty);
    }

    /// <summary>
    /// "True"/"T…" in any case is true and "False"/"F…" is false; otherwise the text must parse as an int, and only values
    /// above zero count as true.
    /// </summary>
    public static implicit operator bool(ValueBase d)
    {
        string s = ((string)d).ToUpper();
        if (s.Length == 0)
        {
            return false;
        }
        if (s[0] == 'T')
        {
            return true;
        }
        if (s[0] == 'F')
        {
            return false;
        }
        // Reached only when the text starts with neither T nor F. Numeric text goes through
        // int.Parse, and non-numeric text such as "yes" makes it throw.
        int i = (int)d;
        if (i > 0)
        {
            return true;
        }
        return false;
    }
    public static implicit operator ValueBase(bool d)
    {
        // Writes "True" or "False", which the reader above recognises by its first letter.
        return new ValueBase(d + string.Empty);
    }

    public static implicit operator int[](ValueBase d)
    {
        List<int> list = new List<int>();
        string s = d.Value;
        if (!ArrayCheck(s))
        {
            return list.ToArray();
        }
        // "[3,4]" gives {3,4}; each element goes through the int conversion.
        string[] sd = s.Substring(1, s.Length - 2).Split(',');
        foreach (string si in sd)
        {
            list.Add(new ValueBase(si));
        }
        return list.ToArray();
    }
    public static implicit operator ValueBase(int[] d)
    {
        string s = string.Empty;

        foreach (int i in d)
        {
            s += i + ",";
        }
        // {3,4} builds "3,4,", the last comma is cut, and the result is "[3,4]".
        s = ArrayString(s.Substring(0, s.Length - 1));
        return new ValueBase(s);
    }

    public static implicit operator string[](ValueBase d)
    {
        string s = d.Value;

        List<string> outList = new List<string>();

        if (!ArrayCheck(s))
        {
            return outList.ToArray();
        }

        s = s.Substring(1, s.Length - 2);

        string cut = ",";
        // "[a,b]" reads as {"a","b"}, and "[]" gives an empty array. When the inner text holds
        // ",," it is split only there, and each element is then unescaped with CharUnzip.
        if(s.Contains(",,"))
        {
            cut = ",,";
        }

        string[] sd = s.Length == 0 ? new string[0] : s.Split(new string[] { cut }, StringSplitOptions.None);

        foreach (string si in sd)
        {
            outList.Add(StringUtility.CharUnzip(si, ','));
        }
        return outList.ToArray();
    }
    /// <summary>
    /// If any element has a comma or is empty, every element is joined with ",," and each is passed through
    /// CharZip with ','.
    /// </summary>
    public static implicit operator ValueBase(string[] d)
    {
        string s = string.Empty;
        List<string> inList = new List<string>();
        string cut = ",";
        foreach (var item in d)
        {
            // A single element that contains a comma or is empty switches the separator for the
            // whole array.
            if (item.Contains(",") || item.Length == 0)
            {
                cut = ",,";
            }
            inList.Add(StringUtility.CharZip(item, ','));
        }

        foreach (var item in inList)
        {
            s += item + cut;
        }

        // Trims the final separator, whose length depends on cut.
        s = ArrayString(s.Substring(0, s.Length - cut.Length));
        return new ValueBase(s);
    }

    public static implicit operator float[](ValueBase d)
    {
        List<float> list = new List<float>();
        string s = d.Value;
        if (!ArrayCheck(s))
        {
            return list.ToArray();
        }
        string[] sd = s.Substring(1, s.Length - 2).Split(',');
        foreach (string si in sd)
        {
            // InvariantCulture keeps "." as the decimal mark, so a value like 1.5 never writes a
            // "," that would read as an element separator.
            list.Add(float.Parse(si, System.Globalization.CultureInfo.InvariantCulture));
        }
        return list.ToArray();
    }
    public static implicit operator ValueBase(float[] d)
    {
        string s = string.Empty;

        foreach (float i in d)
        {
            s += i.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
        }
        s = ArrayString(s.Substring(0, s.Length - 1));
        return new ValueBase(s);
    }

    public static implicit operator bool[](ValueBase d)
    {
        List<bool> list = new List<bool>();
        string s = d.Value;
        if (!ArrayCheck(s))
        {
            return list.ToArray();
        }
        string[] sd = s.Substring(1, s.Length - 2).Split(',');
        foreach (string si in sd)
        {
            // Each element follows the bool rule, so "[True,0,F]" reads as {true,false,false}.
            list.Add(new ValueBase(si));
        }
        return list.ToArray();
    }
    public static implicit operator ValueBase(bool[] d)
    {
        string s = string.Empty;

        foreach (bool i in d)
        {
            // {true,false} is written as "[True,False]".
            s += i + ",";
        }
        s = ArrayString(s.Substring(0, s.Length - 1));
        return new ValueBase(s);
    }
}
