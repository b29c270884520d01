/*
 * Persistent singleton that issues HTTP GET requests through UnityWebRequest in coroutines.
 * AutoInit must run once to create the DontDestroyOnLoad object, whose Awake sets Instance. GetWWW
 * notes the URL in mDic, starts the request, and then calls back with either the error text and
 * false or the response body and true.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using System.Collections.Generic;
using System;

public class MUniRxWWWRequest : MonoBehaviour
{

  private  Dictionary<string, string> mDic = new Dictionary<string, string>();
    public static MUniRxWWWRequest Instance;
    public static void AutoInit()
    {
        var obj = new GameObject("UnRixWWW");
        DontDestroyOnLoad(obj);
        obj.AddComponent<MUniRxWWWRequest>();

    }

    private void Awake()
    {
        Instance = this;
    }

    public void GetWWW(string url,Action<string,bool> callback)
    {
        mDic.AddData(url, null);
         StartCoroutine(IE_GetWWW(url, callback));
    }

    IEnumerator IE_GetWWW(string url, Action<string, bool> callback)
    {
        UnityWebRequest request = UnityWebRequest.Get(url);

      yield return request.SendWebRequest();
        // Network errors and HTTP errors both take this failure branch, and the callback receives
        // the error text instead of a body.
        if (request.isNetworkError || request.isHttpError)
        {
            Debug.Log(request.error);
            callback(request.error, false);
        }
        else
        {
            Debug.Log(request.downloadHandler.text);
            callback(request.downloadHandler.text, true);

        }
        request.Dispose();
        yield return null;

    }
}
