/*
 * On start, compares the current local year and month with Year and month. Once they are reached
 * it activates DisplayMsg; before that it loads the scene at build index Goto.
 */
using System;
using UnityEngine;

/// <summary>
/// 产品试用
/// </summary>
public class Expired : MonoBehaviour
{
    public int Year;
    public int month;
    public int Goto;
    public GameObject DisplayMsg;

    // Use this for initialization
    void Start()
    {
        if (Check())
        {
            DisplayMsg.SetActive(true);
        }
        else
        {
            Application.LoadLevel(Goto);
        }
    }

    bool Check()
    {
        DateTime dt = DateTime.Now;
        int year = dt.Year;
        int month = dt.Month;

        // Only year and month are compared and the day is ignored, so the whole configured month
        // already counts.
        if (year > Year) { return true; }
        else if (year == Year)
        {
            if (month >= this.month) { return true; }
        }
        return false;
    }
}
