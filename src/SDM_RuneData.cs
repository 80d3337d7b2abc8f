/*
 * Serializable buff settings: each BuffTag pairs a tag with a value and its growing amount.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class BuffTag
{
    public string tag;
    public float value;
    public float growing;
}

public class Data_RuneBuff : MonoBehaviour
{
    public Sprite Icon;
    public float time;
    public int MaxCount;
    public string Context;
    public List<BuffTag> Tags = new List<BuffTag>();
}
