/*
 * Plain stand-in for the analytics SDK start-up check: logs that it was asked.
 */
using UnityEngine;

public static class UMCheck
{
    public static void Init()
    {
        Debug.Log("UMCheck.Init");
    }
}
