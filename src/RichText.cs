/*
 * Wraps text in Unity rich-text tags. Each method returns an opening tag, the data and the
 * matching closing tag, so calls nest: Boldface(Size("x", 20)) gives <b><size=20>x</size></b>.
 */
using UnityEngine;

public class RichText
{
    public static string Color(string data, RichTextColor color)
    {
        // The enum member's name goes into the tag, so yellow gives <color=yellow>.
        return "<color=" + color + ">" + data + "</color>"; 
    }

    public static string Color(string data, string CustomColor)
    {
        return "<color=" + CustomColor + ">" + data + "</color>";
    }

    public static string Size(string data,int size)
    {
        return "<size=" + size + ">" + data + "</size>";
    }

    public static string Boldface(string data)
    {
        return "<b>" + data + "</b>";
    }

    public static string Italics(string data)
    {
        return "<i>" + data + "</i>";
    }
}
