/*
 * Builds XML-like text from a tree of nodes. A leaf holds a name and text content; a branch holds
 * a name and child nodes. GetData serializes the tree recursively into one char array, with no
 * escaping or attributes. Static helpers read parsed System.Xml nodes: GetNodes follows a
 * slash-separated path of element names and collects every match at the last step, and GetNodeVal
 * returns the first matching child's inner text, or a default of 0 when there is none.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using LitJson;
using UnityEngine;

public class NodeXml{
    char[] Name;
    char[] Content;
    NodeXml[] Next;

    public NodeXml(string name, ValueBase content)
    {
        Name = name.ToCharArray();
        // ValueBase converts implicitly to string here, and the text is stored as chars.
        string strVal = content;
        Content = strVal.ToCharArray();
    }
    public NodeXml(string name, params NodeXml[] contents)
    {
        UpdateData(name, contents);
    }

    public NodeXml(string name, List<NodeXml> contents)
    {
        UpdateData(name, contents.ToArray());
    }

    public void UpdateData(string name, params NodeXml[] contents)
    {
        Name = name.ToCharArray();
        // Setting Next makes this a branch, and GetData then ignores Content.
        Next = contents;
    }

    public char[] GetData()
    {
        char[][] ls;
        int size = 0;
        if (Next != null)
        {
            ls = new char[Next.Length][];
            for (int i = 0; i < Next.Length; i++)
                ls[i] = Next[i].GetData();
            for (int i = 0; i < ls.Length; i++)
                size += ls[i].Length;
        }
        else
        {
            ls = new char[1][];
            ls[0] = Content;
            size += Content.Length;
        }
        // The layout is '<' + name + '>' + body + '</' + name + '>', so the length is size +
        // 2×name + 5; name "id" with content "7" gives 10 chars, <id>7</id>.
        char[] value = new char[size + Name.Length * 2 + 5];
        value[0] = value[size + Name.Length + 2] = '<';
        value[Name.Length+1] = value[size + Name.Length * 2 + 4] = '>';
        value[size + Name.Length + 3] = '/';
        for (int i = 0; i < Name.Length; ++i)
        {
            value[i + 1] =value[i + size + Name.Length + 4]= Name[i];
        }
        // The body starts just after the opening tag, at index name length + 2.
        int next = Name.Length + 2;
        for (int i = 0; i < ls.Length; i++)
        {
            for (int j = 0; j < ls[i].Length; j++)
                value[next + j] = ls[i][j];
            next += ls[i].Length;
        }
        return value;
    }

    #region 解析位置
   public static ValueBase GetNodeVal(XmlNode target,ValueBase DefaultVal)
    {
        if (target != null)
            return target.InnerText;
        return DefaultVal;
    }
    public static ValueBase GetNodeVal(XmlNode target)
    {
        // A missing node gives 0 through the int-to-ValueBase conversion.
        return GetNodeVal(target,0);
    }

    public static ValueBase GetNodeVal(XmlNode parent, string path, ValueBase DefaultVal)
    {
        XmlNode target = null;
        // Only direct children are searched, and the first exact name match wins; path is compared
        // as one whole name and is not split on slashes.
        for (int i = 0; i < parent.ChildNodes.Count; ++i)
        {
            if (parent.ChildNodes[i].Name == path)
            {
                target = parent.ChildNodes[i];
                break;
            }
        }
        if (target != null)
            return target.InnerText;
        return DefaultVal;
    }
    public static ValueBase GetNodeVal(XmlNode parent, string key)
    {
        return GetNodeVal(parent, key, 0);
    }

    public static List<XmlNode> GetNodes(XmlNode parent, string path)
    {
        var r = new List<XmlNode>();
        GetNodes(parent, path.Split('/'), r);
        return r;
    }

    /// <summary>
    /// Each level keeps the children named path[0], and a match with steps left recurses with the
    /// rest, so "books/M" gathers every M under every books child, in document order.
    /// </summary>
    static void GetNodes(XmlNode parent,string[] path, List<XmlNode> nodes)
    {
        for (int i = 0; i < parent.ChildNodes.Count; ++i)
        {
            XmlNode xml = parent.ChildNodes.Item(i);
            if (parent.ChildNodes.Item(i).Name == path[0])
            {
                if (path.Length == 1)
                {
                    nodes.Add(xml);
                }
                else
                {
                    // Copies the path without its first step for the next level down.
                    string[] p = new string[path.Length - 1];
                    for (int j = 1; j < path.Length; ++j)
                    {
                        p[j - 1] = path[j];
                    }
                    GetNodes(xml, p, nodes);
                }
            }
        }
    }

    public static bool ContainsChild(XmlNode parent ,string name)
    {
        // Checks direct children only.
        for (int i=0;i<parent.ChildNodes.Count; ++i)
        {
            var child = parent.ChildNodes.Item(i);
            if(child.Name == name)
                return true;
        }
        return false;
    }
    #endregion
}
