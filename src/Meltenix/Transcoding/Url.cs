/*
 * Stores objects as text records and converts them back. Reading or writing a Url field reparses
 * the record's whole text each time. Urls joins several records into one string, picks its
 * separator from their contents, and caches the joined text after every change.
 * UrlUtility.ReadClass walks an object's public fields by reflection and stores each supported one
 * in a Url under the field's name, recursing into nested objects when asked. WriteClass copies
 * values back only for the keys the record holds.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

namespace Meltenix.Transcoding
{
    /// <summary>
    /// Keeps Url records in Arr and their joined text in Value. Every change to Arr is followed by
    /// Update, otherwise Data, Length and ToString would return stale text.
    /// </summary>
    public class Urls
    {
        string Value = string.Empty;
        /// <summary>
        /// Separator currently used in Value; Update rewrites it from the records' contents.
        /// </summary>
        string Cut = ";";

        List<Url> Arr = new List<Url>();//元素列表

        public Urls() { }
        public Urls(string data)
        {
            // The separator is read from the text itself: "a;b" is split on ";" into two records,
            // while text that holds ";;" is split only on ";;", which leaves single ";" inside
            // records intact.
            if (data.Contains(";;"))
            {
                Cut = ";;";
            }
            string[] bigArr = StringUtility.Split(data, Cut);
            foreach (var item in bigArr)
            {
                Url url = new Url(item);
                Arr.Add(url);
            }
            // Update recomputes Cut from the parsed records rather than keeping the one used for
            // parsing.
            Update();
        }
        public Urls(Url data)
        {
            Arr.Add(data);
            Update();
        }
        public Urls(IEnumerable<Url> data)
        {
            foreach (var item in data)
            {
                Arr.Add(item);
            }
            Update();
        }

        /// <summary>二进制的长度</summary>
        public int Length { get { return Value.Length; } }
        /// <summary>内容的长度</summary>
        public int UrlCount { get { return Arr.Count; } }
        /// <summary> 二进制内容 </summary>
        public string Data { get { return Value; } }
        /// <summary>
        /// Rebuilds Value from Arr. Records "a" and "b" give "a;b", while "x;1" and "y" give
        /// "x;1;;y" because one record contains ";". A single record containing ";" gets a trailing
        /// ";;", as in "x;1;;", so the string constructor picks ";;" as the separator when the text
        /// is read back.
        /// </summary>
        void Update()
        {
            if (ContainsStr(";"))
            {
                Cut = ";;";
            }
            else
            {
                Cut = ";";
            }
            Value = string.Empty;
            int i = 0;
            foreach (var item in Arr)
            {
                Value += item.Data;
                i++;
                if (i != Arr.Count)
                {
                    Value += Cut;
                }
            }
            if(Cut.Length > 1 && Arr.Count == 1)
            {
                Value += Cut;
            }
        }
        /// <summary>
        /// Returning List&lt;Url&gt;.Enumerator lets foreach run over a Urls, as ContainsStr and
        /// operator + do, without Urls implementing IEnumerable.
        /// </summary>
        public List<Url>.Enumerator GetEnumerator()
        {
            return Arr.GetEnumerator();
        }

        public void Add(Url data)
        {
            // Empty records are dropped and do not trigger Update.
            if (data.Length > 0)
            {
                Arr.Add(data);
                Update();
            }
        }
        public void RemoveUrl(string name)
        {
            // Matches are collected first and removed afterwards, because removing from Arr inside
            // its own foreach would make the enumerator throw InvalidOperationException. Every
            // record with that name is removed, not just the first.
            List<Url> dels = new List<Url>();
            foreach (var item in Arr)
            {
                if(item.name == name)
                {
                    dels.Add(item);
                }
            }
            foreach (var item in dels)
            {
                Arr.Remove(item);
            }
            if (dels.Count > 0)
            {
                Update();
            }
        }
        public void Add(Url[] data)
        {
            // count lets Update run once, and only when at least one non-empty record was added.
            int count = 0;
            foreach (var item in data)
            {
                if (item.Length > 0)
                {
                    Arr.Add(item);
                    count++;
                }
            }
            if (count > 0)
            {
                Update();
            }
        }
        public override string ToString()
        {
            return Value;
        }

        private bool ContainsStr(string s)
        {
            foreach (Url u in this)
            {
                if (u.Data.Contains(s))
                {
                    return true;
                }
            }
            return false;
        }

        public static implicit operator string(Urls a)
        {
            return a.Data;
        }
        /// <summary>
        /// Builds a new Urls from a's records followed by b's; neither operand changes, and the Url
        /// objects are shared, not copied.
        /// </summary>
        public static Urls operator +(Urls a, Urls b)
        {
            List<Url> list = new List<Url>();
            foreach (var item in a)
            {
                list.Add(item);
            }
            foreach (Url item in b)
            {
                list.Add(item);
            }
            return new Urls(list.ToArray());
        }
    }

    /// <summary>
    /// 二进制数据处理器
    /// </summary>
    public class UrlUtility
    {
        public UrlUtility()
        {
        }

        /// <summary>
        /// Same as ReadClass(In, false), so nested objects of unsupported types are left out.
        /// </summary>
        public static Url ReadClass(object In)
        {
            return ReadClass(In, false);
        }

        /// <summary>
        /// 读取数据并转换成二进制形式数据 object
        /// </summary>
        public static Url ReadClass(object In, bool isReadClass)
        {
            // The record is named after the type's short Name. Each public field of one of the
            // nine convertible types is stored under the field's name through Url's implicit
            // conversions, so an int field hp holding 5 becomes key "hp" with text "5".
            System.Type t = In.GetType();

            Url url = new Url(t.Name);

            foreach (FieldInfo type in t.GetFields())
            {
                var obj = type.GetValue(In);
                if (type.FieldType == typeof(float))
                {
                    url[type.Name] = (float)obj;
                }
                else if (type.FieldType == typeof(int))
                {
                    url[type.Name] = (int)obj;
                }
                else if (type.FieldType == typeof(bool))
                {
                    url[type.Name] = (bool)obj;
                }
                else if (type.FieldType == typeof(string))
                {
                    // A null string field ends up as an empty value, because the Url indexer
                    // setter turns null text into string.Empty.
                    url[type.Name] = (string)obj;
                }
                else if (type.FieldType == typeof(float[]))
                {
                    url[type.Name] = (float[])obj;
                }
                else if (type.FieldType == typeof(int[]))
                {
                    url[type.Name] = (int[])obj;
                }
                else if (type.FieldType == typeof(bool[]))
                {
                    url[type.Name] = (bool[])obj;
                }
                else if (type.FieldType == typeof(string[]))
                {
                    url[type.Name] = (string[])obj;
                }
                else if (type.FieldType == typeof(Url))
                {
                    url[type.Name] = (Url)obj;
                }
                else
                {
                    // Any other field type is stored only when isReadClass is set and the value is
                    // non-null, as a nested record built by this same method.
                    if (!isReadClass || obj == null) { continue; }
                    url[type.Name] = ReadClass(type.GetValue(In), isReadClass);
                }
            }
            return url;
        }
        /// <summary>
        /// Only fields whose names appear as keys in url are written. Skipping the rest also avoids
        /// the indexer's null result, which the implicit conversions would dereference. Text that
        /// does not fit a field's type makes int.Parse or float.Parse throw.
        /// </summary>
        public static void WriteClass(object obj, Url url)
        {
            foreach (FieldInfo item in obj.GetType().GetFields())
            {
                if (!url.ContainsKey(item.Name)) { continue; }
                if (item.FieldType == typeof(float))
                {
                    item.SetValue(obj, (float)url[item.Name]);
                }
                else if (item.FieldType == typeof(int))
                {
                    item.SetValue(obj, (int)url[item.Name]);
                }
                else if (item.FieldType == typeof(bool))
                {
                    item.SetValue(obj, (bool)url[item.Name]);
                }
                else if (item.FieldType == typeof(string))
                {
                    item.SetValue(obj, (string)url[item.Name]);
                }
                else if (item.FieldType == typeof(float[]))
                {
                    item.SetValue(obj, (float[])url[item.Name]);
                }
                else if (item.FieldType == typeof(int[]))
                {
                    item.SetValue(obj, (int[])url[item.Name]);
                }
                else if (item.FieldType == typeof(bool[]))
                {
                    item.SetValue(obj, (bool[])url[item.Name]);
                }
                else if (item.FieldType == typeof(string[]))
                {
                    item.SetValue(obj, (string[])url[item.Name]);
                }
                else if (item.FieldType == typeof(Url))
                {
                    // A Url field receives the nested record exactly as the indexer reads it back.
                    item.SetValue(obj, url[item.Name]);
                }
                else
                {
                    // The current value is fetched, filled in place and set back. For a struct
                    // field GetValue returns a boxed copy, so without the final SetValue the
                    // changes would be lost.
                    object value = item.GetValue(obj);
                    WriteClass(value, url[item.Name]);
                    item.SetValue(obj, value);
                }
            }
        }

    }

    /// <summary>
    /// A text value with the conversions of ValueBase. As a record it reads
    /// "name?key=value&amp;key=value"; each value is escaped with StringUtility.CharZip so it holds no
    /// "&amp;" and can itself be a record.
    /// </summary>
    public class Url
    {
        string Value;

        public Url(string data)
        {
            Value = data;
        }

        /// <summary>The text before "?", or all of it when there are no fields.</summary>
        public string name
        {
            get
            {
                // "Hero?hp=5" gives "Hero"; "Hero" gives "Hero".
                int i = Value.IndexOf('?');
                return i < 0 ? Value : Value.Substring(0, i);
            }
        }
        public string Data { get { return Value; } }
        public int Length { get { return Value.Length; } }
        public override string ToString()
        {
            return Value;
        }

        /// <summary>The fields in order, each as { key, unescaped value }.</summary>
        List<string[]> Fields()
        {
            List<string[]> list = new List<string[]>();
            // A record without "?" has no fields. Pairs with no "=" or with an empty key (eq == 0)
            // are dropped. Only the first "=" splits, so everything after it is the value text.
            int i = Value.IndexOf('?');
            if (i < 0) { return list; }
            foreach (string pair in StringUtility.Split(Value.Substring(i + 1), "&"))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                {
                    list.Add(new string[] { pair.Substring(0, eq), StringUtility.CharUnzip(pair.Substring(eq + 1), '&') });
                }
            }
            return list;
        }

        /// <summary>
        /// Reparses Value on every call, so each lookup costs time in proportion to the record's
        /// length.
        /// </summary>
        public bool ContainsKey(string key)
        {
            foreach (var f in Fields())
            {
                if (f[0] == key) { return true; }
            }
            return false;
        }

        /// <summary>
        /// A missing key reads as null; setting a key replaces its value in place or adds it last.
        /// </summary>
        public Url this[string key]
        {
            get
            {
                foreach (var f in Fields())
                {
                    // Returns a new Url each time, so changing the result does not change this
                    // record.
                    if (f[0] == key) { return new Url(f[1]); }
                }
                return null;
            }
            set
            {
                // Setting rebuilds the whole text: every existing pair is re-escaped in its
                // original order, a matching key takes v, and an absent key is appended last. A
                // null value is stored as an empty value.
                string v = (value == null ? null : value.Value) ?? string.Empty;
                string s = string.Empty;
                bool found = false;
                foreach (var f in Fields())
                {
                    // If the key occurs more than once, every occurrence is set.
                    if (f[0] == key) { f[1] = v; found = true; }
                    s += "&" + f[0] + "=" + StringUtility.CharZip(f[1], '&');
                }
                if (!found) { s += "&" + key + "=" + StringUtility.CharZip(v, '&'); }
                // s begins with "&", which Substring(1) drops. name is read before Value is
                // replaced, so the record keeps its name.
                Value = name + "?" + s.Substring(1);
            }
        }

        /// <summary>
        /// Each conversion goes through ValueBase text, so Url values and ValueBase share one
        /// format, such as "[1,2]" for int arrays. Converting a null Url throws, since d.Value is
        /// read.
        /// </summary>
        public static implicit operator int(Url d) { return new ValueBase(d.Value); }
        public static implicit operator Url(int d) { return new Url((ValueBase)d); }
        public static implicit operator float(Url d) { return new ValueBase(d.Value); }
        public static implicit operator Url(float d) { return new Url((ValueBase)d); }
        public static implicit operator bool(Url d) { return new ValueBase(d.Value); }
        public static implicit operator Url(bool d) { return new Url((ValueBase)d); }
        public static implicit operator string(Url d) { return d.Value; }
        public static implicit operator Url(string d) { return new Url(d); }
        public static implicit operator int[](Url d) { return new ValueBase(d.Value); }
        public static implicit operator Url(int[] d) { return new Url((ValueBase)d); }
        public static implicit operator float[](Url d) { return new ValueBase(d.Value); }
        public static implicit operator Url(float[] d) { return new Url((ValueBase)d); }
        public static implicit operator bool[](Url d) { return new ValueBase(d.Value); }
        public static implicit operator Url(bool[] d) { return new Url((ValueBase)d); }
        public static implicit operator string[](Url d) { return new ValueBase(d.Value); }
        public static implicit operator Url(string[] d) { return new Url((ValueBase)d); }
    }

}
