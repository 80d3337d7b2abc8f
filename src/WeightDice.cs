/*
 * Picks items at random in proportion to their weights. Faces are kept in insertion order with a
 * running total, which the indexer setter recomputes and Remove reduces. Cast draws a number
 * between 0 and total, then walks the faces, each covering a span as wide as its weight.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 權重骰子
/// 將骰子擲出後依機率產生對應面的物件
/// </summary>
/// <typeparam name="T">骰面物件</typeparam>
public class WeightDice<T>
{
    float total = 0;
    List<DiceFace> faces = new List<DiceFace>();

    /// <summary>增加骰面</summary>
    public void Add(T obj, float weight)
    {
        // Adding an item that already has a face replaces its weight instead of adding a second
        // face.
        this[obj] = weight;
    }

    /// <summary>索引機率</summary>
    public float this[T item]
    {
        get
        {
            var f = GetFace(item);
            if (f != null)
            {
                return f.weight;
            }
            // An absent item reads as weight 0.
            return 0;
        }
        set
        {
            var f = GetFace(item);
            if (f != null)
            {
                f.weight = value;
            }
            else
            {
                faces.Add(new DiceFace(item,value));
            }
            // The total is summed again over all faces on every set.
            total = 0;
            foreach (DiceFace dc in faces)
            {
                total += dc.weight;
            }
        }
    }

    /// <summary>骰面數</summary>
    public int Count
    {
        get { return faces.Count; }
    }

    /// <summary> 隨機擲出骰面骰面 </summary>
    public T Cast()
    {
        float value = Random.Range(0, total);
        float c = 0;
        foreach (DiceFace dc in faces)
        {
            // Weights A=1 and B=3 give a total of 4; A covers [0,1) and B covers [1,4), so a draw
            // of 2.5 returns B. A face of weight 0 has an empty span and is never picked.
            float next = c + dc.weight;
            if (value >= c && value < next)
            {
                return dc.obj;
            }
            c = next;
        }
        // With no faces the loop does not run and default(T) is returned.
        return default(T);
    }

    /// <summary> 隨機擲出骰面骰面並刪除該面 </summary>
    public T CastAndRemove()
    {
        var ft = Cast();
        // The cast face is removed together with its weight, so later casts cannot pick it unless
        // it is added again.
        Remove(ft);
        return ft;
    }

    /// <summary> 刪除指定骰面 </summary>
    public void Remove(T obj)
    {
        List<DiceFace> dels = new List<DiceFace>();
        foreach (DiceFace dc in faces)
        {
            if (EqualityComparer<T>.Default.Equals(dc.obj, obj))
            {
                dels.Add(dc);
            }
        }
        foreach (DiceFace df in dels)
        {
            total -= df.weight;
            faces.Remove(df);
        }
    }

    /// <summary> 是否包含該骰面 </summary>
    public bool Contains(T obj)
    {
        foreach (DiceFace dc in faces)
        {
            if (EqualityComparer<T>.Default.Equals(dc.obj, obj))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary> 取得該骰面 </summary>
    DiceFace GetFace(T obj)
    {
        foreach (DiceFace dc in faces)
        {
            if (EqualityComparer<T>.Default.Equals(dc.obj, obj))
            {
                return dc;
            }
        }
        return null;
    }

    /// <summary> 清除所有骰面 </summary>
    public void Clear()
    {
        faces.Clear();
    }

    /// <summary> 描述骰面物件於權重 </summary>
    public class DiceFace
    {
        public T obj;
        public float weight;
        public DiceFace(T o, float w)
        {
            obj = o;
            weight = w;
        }
    }
}
