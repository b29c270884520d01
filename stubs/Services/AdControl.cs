/*
 * Plain stand-in for the ad and statistics service (rewarded videos, interstitials, banners,
 * message ads, splash, events). It logs what it is asked. A rewarded video is watched to its end
 * at once and calls its reward callback; an interstitial calls its close callback.
 * GetAdIntExtraParams answers ExtraParams, read from the environment variable AD_INT_EXTRA_PARAMS
 * (empty when unset), e.g. "2,3" for start 2 and interval 3.
 */
using System;
using UnityEngine;

public class AdControl : Util.Singleton<AdControl>
{
    public static string ExtraParams = Environment.GetEnvironmentVariable("AD_INT_EXTRA_PARAMS") ?? "";

    public void ShowRwAd(string name, Action onReward, Action onFail = null, Action onClose = null)
    {
        Debug.Log("AdControl.ShowRwAd " + name);
        onReward?.Invoke();
    }

    public void ShowIntAd(string name, Action onClose = null, Action onFail = null)
    {
        Debug.Log("AdControl.ShowIntAd " + name);
        onClose?.Invoke();
    }

    public void GetAdIntExtraParams(string name, Action<string> onParams)
    {
        Debug.Log("AdControl.GetAdIntExtraParams " + name + " -> " + ExtraParams);
        onParams(ExtraParams);
    }

    public void ShowMessageAd(string name, int x, int y, Action onShow = null, Action onClick = null, Action onClose = null)
    {
        Debug.Log("AdControl.ShowMessageAd " + name + " " + x + "," + y);
    }

    public void HideMessageAd()
    {
        Debug.Log("AdControl.HideMessageAd");
    }

    public void ShowBanner()
    {
        Debug.Log("AdControl.ShowBanner");
    }

    public void HideBanner()
    {
        Debug.Log("AdControl.HideBanner");
    }

    public void ShowSplash()
    {
        Debug.Log("AdControl.ShowSplash");
    }

    public void MyOnLogin()
    {
        Debug.Log("AdControl.MyOnLogin");
    }

    public void SendEvent(string name)
    {
        Debug.Log("AdControl.SendEvent " + name);
    }

    public void SendEvent(string name, string value)
    {
        Debug.Log("AdControl.SendEvent " + name + " " + value);
    }

    public void MySendEvent(string level, int state, int seconds)
    {
        Debug.Log("AdControl.MySendEvent " + level + " " + state + " " + seconds);
    }

    public void RYGameTime(int milliseconds)
    {
        Debug.Log("AdControl.RYGameTime " + milliseconds);
    }
}
