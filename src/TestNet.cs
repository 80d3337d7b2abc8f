/*
 * Probes connectivity by requesting the address in GAME_NET_CHECK_URL, or a fixed fallback if it
 * is unset, and sets the static flag to false on any error and true otherwise.
 */
using UnityEngine;
using System.Collections;

public class TestNet : MonoBehaviour {

    public static bool NetTestResult = false;

    public static IEnumerator checkInternetConnection()
    {
        WWW www = new WWW(System.Environment.GetEnvironmentVariable("GAME_NET_CHECK_URL") ?? "http://google.com");
        yield return www;
        if (www.error != null)
        {
            NetTestResult = false;
        }
        else
        {
            NetTestResult = true;
        }
    }
}
