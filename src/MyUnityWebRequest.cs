using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Sends every server request through UnityWebRequest, in a coroutine on an object of its own that
/// is kept across scene loads. The callback gets (true, body) when the request finished and
/// (false, error) when it failed.
/// </summary>
public class MyUnityWebRequest : MonoBehaviour
{
    private static MyUnityWebRequest _instance;
    public static MyUnityWebRequest Instance
    {
        get
        {
            if (null == _instance)
            {
                GameObject obj = new GameObject("MyUnityWebRequest");
                DontDestroyOnLoad(obj);
                _instance = obj.AddComponent<MyUnityWebRequest>();
            }
            return _instance;
        }
    }

    //GET请求，参数拼接在地址后
    public void myGet(string url, Dictionary<string, string> paramList, Action<bool, string> callback)
    {
        StringBuilder query = new StringBuilder();
        foreach (var item in paramList)
        {
            query.Append(query.Length == 0 ? "?" : "&");
            query.Append(UnityWebRequest.EscapeURL(item.Key) + "=" + UnityWebRequest.EscapeURL(item.Value));
        }
        StartCoroutine(SendRequest(UnityWebRequest.Get(url + query), callback));
    }

    //POST请求，参数以表单发送
    public void myPost(string url, Dictionary<string, string> paramList, Action<bool, string> callback)
    {
        StartCoroutine(SendRequest(UnityWebRequest.Post(url, paramList), callback));
    }

    private IEnumerator SendRequest(UnityWebRequest request, Action<bool, string> callback)
    {
        yield return request.SendWebRequest();
        if (string.IsNullOrEmpty(request.error))
        {
            callback(true, request.downloadHandler.text);
        }
        else
        {
            Debug.Log("请求失败：" + request.error);
            callback(false, request.error);
        }
        request.Dispose();
    }
}
