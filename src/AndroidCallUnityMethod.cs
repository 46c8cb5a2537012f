using UnityEngine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

/// <summary>
/// Receives UnitySendMessage calls from Android, so the method names and the single string
/// parameter must stay as they are.
/// </summary>
public class AndroidCallUnityMethod : MonoBehaviour {



    public void test(string message)
    {
        AndroidRequest.Instance.Call("showToast", message);
    }

    /// <summary>
    /// 绑定微信回调
    /// </summary>
    /// <param name="json"></param>
    public void bindWXSuccess(string json)
    {
        Debug.Log("绑定微信返回1");
        Debug.Log("绑定微信返回111：" + json);
        // Parse throws on malformed JSON, which stops the bind request from being sent.
        JObject data = JObject.Parse(json);
        Debug.Log("绑定微信返回2：" + json);

        DynamicNetRequest.Instance.bindOpenid(json, (isOver) =>
        {
            if (isOver)
            {
                Debug.Log("绑定微信成功");
                MainUiControl.Instance.ShowTip("绑定微信成功");
                GameData.Instance.isBind = true;
                   
            }
            else
            {
                MainUiControl.Instance.ShowTip("绑定微信失败");
            }
        });
    }


    /// <summary>
    /// 广告回调
    /// </summary>
    /// <param name="state"></param>
    public void getAdstate(string state)
    {
        // state must be an integer string, or int.Parse throws. The ad type passed on is always 0;
        // AdControl answers with the type that was requested.
        AdControl.Instance.getAdState(int.Parse(state), 0);
    }
}
