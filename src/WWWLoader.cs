/*
 * Runs HTTP GET requests as coroutines and hands each finished UnityWebRequest to the handler
 * passed with it. The loader component is attached to a new GameObject created on the first use of
 * Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class WWWLoader : MonoBehaviour {

    private static WWWLoader instance;
    public static WWWLoader Instance
    {
        get
        {
            if (instance == null)
            {
                // A MonoBehaviour needs a host GameObject before it can start coroutines.
                instance = new GameObject("WWWLoader").AddComponent<WWWLoader>();
            }
            return instance;
        }
    }
    /// <summary>
    /// 开始加载
    /// </summary>
    /// <param name="downloadUrl"></param>
    /// <param name="callBackHandler"></param>
    public void Startload(string downloadUrl, Action<UnityWebRequest> callBackHandler = null) {
        lock (this) {
            StartCoroutine(this.Load(downloadUrl, callBackHandler));
        }
    }

    /// <summary>
    /// 加载
    /// </summary>
    IEnumerator Load(string downloadUrl, Action<UnityWebRequest> callBackHandler) {
        // The URL is escaped before the request is made. The handler is called whether the request
        // succeeded, failed or hit the 10-second timeout, so it must check the request for errors.
        UnityWebRequest request = UnityWebRequest.Get(Uri.EscapeUriString(downloadUrl));
        request.timeout = 10; //加载的等待时间
        yield return request.Send();
        if (callBackHandler != null) {
            callBackHandler(request);
        }
    }

}
