/*
 * Logs the text, then shows it as an Android toast through Unity's Java bridge, building it with
 * the application context of the current activity.
 */
using UnityEngine;
using System;

public class AndroidToast
{

  public enum eToastType
  {
    eShort,
    eLong
  }

  
  public static void Toast(String str,AndroidToast.eToastType type)
  {
    UnityEngine.Debug.Log("Toast:"+str);
    try
    {
        AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
        AndroidJavaObject current = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        // The enum is cast as the duration: eShort is 0 and eLong is 1, matching Android's
        // Toast.LENGTH_SHORT and LENGTH_LONG.
        toastClass.CallStatic<AndroidJavaObject>("makeText", new object[]
        {
            current.Call<AndroidJavaObject>("getApplicationContext", new object[0]),
            str,
            (int)type
        }).Call("show", new object[0]);
    }
    catch (Exception)
      {

      }
  }
}
