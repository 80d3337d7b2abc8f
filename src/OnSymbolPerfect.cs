/*
 * Tracks a streak of perfect symbols: a perfect adds one, and any other result or Reset sets it to
 * zero.
 */
using UnityEngine;

public class OnSymbolPerfect : MonoBehaviour
{
    static int count = 0;
    public static void Main(bool isPerfect)
    {
        if (isPerfect)
        {
            count++;
        }
        else
        {
            count = 0;
        }
    }

    public static void Reset()
    {
        count = 0;
    }
}
