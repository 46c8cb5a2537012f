/*
 * Downloads an image with WWW in a coroutine and, when no error is reported, puts it on this
 * object's RawImage; the request is disposed in either case.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DownImage : MonoBehaviour {

    public string imgUrl;

	public void LoadImage(string url)
    {
        imgUrl = url;
        StartCoroutine(down());
    }

    IEnumerator down()
    {
        WWW www = new WWW(imgUrl);
        yield return www;
        //判断下载是否出错
        if (string.IsNullOrEmpty(www.error))
        {
            //引用Image
            GetComponent<RawImage>().texture = www.texture;
        }
        www.Dispose();
    }
}
