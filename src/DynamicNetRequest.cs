/*
 * Wraps each server call of the game in one method on a lazily created singleton. Every method
 * reads the base URL, token, OS type and gid from NetModel.Instance and puts the last three in a
 * string dictionary under the keys token, type and gid, along with its own values. It then passes
 * URL, dictionary and a lambda to MyUnityWebRequest.Instance.myGet. Most lambdas act only when
 * their completion flag is true: they parse the body as JSON and treat a code of 1 as success and
 * anything else as failure, then report that to an optional caller callback. On success, one
 * method chains a follow-up request through NetControl.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;
using Newtonsoft.Json.Linq;

public class DynamicNetRequest
{
    /// <summary>
    /// Holds the single shared instance; it is null until Instance is first read.
    /// </summary>
    private static DynamicNetRequest _instance;

    public static DynamicNetRequest Instance
    {
        get
        {
            // Creates the object on first access, and every later read returns that same object.
            // The class keeps no other fields, so no state differs from caller to caller.
            if (_instance == null)
            {
                _instance = new DynamicNetRequest();
            }
            return _instance;
        }
    }

    //签到
    public void DoSgin(int sign_type, Action<bool, JObject> callback = null)
    {
        // The path is joined to Serverurl by plain concatenation with no separator added, so
        // Serverurl has to end with a slash. The same holds for every method below.
        string url = NetModel.Instance.Serverurl + "api/doSgin";
        string token = NetModel.Instance.Token;
        string os_type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;
        // token, type and gid are the three keys every request in this class carries. sign_type is
        // the only key added here, sent as its decimal text, so 2 becomes "2".
        Dictionary<string, string> _params = new Dictionary<string, string>()
                {
                    {"token",token },
                    {"type",os_type },
                    {"gid",gid.ToString() },
                    {"sign_type",sign_type.ToString() }
                };

        MyUnityWebRequest.Instance.myGet(url, _params, (bool isOver, string data) =>
        {
            // When the flag is false the body is never parsed and the callback is never invoked,
            // so a caller waiting on it gets no answer at all.
            if (isOver)
            {
                // A body that is not a JSON object makes JObject.Parse throw inside this lambda,
                // and the callback is not reached in that case either.
                JObject json = JObject.Parse(data);
                int code = (int)json["code"];
                // Only the exact value 1 counts as success. 0, negative numbers and any other code
                // all take the failure branch, which still hands the parsed reply to the caller so
                // it can be inspected.
                if (code == 1)
                {
                    Debug.Log(true + "-----完成签到" + json);
                    if (callback != null)
                    {
                        callback(true, json);
                    }
                }
                else
                {
                    Debug.Log(false + "---完成签到---" + json);
                    if (callback != null)
                    {
                        callback(false, json);
                    }
                }
            }
        });
    }

    //完成任务  
    public void GetTaskReward(int taskId, Action<bool, JObject> callback = null)
    {
        string url = NetModel.Instance.Serverurl + "api/getTaskReward";
        string token = NetModel.Instance.Token;
        string os_type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;
        // Besides the common keys it sends taskId and a task_type fixed to day_list, so this
        // method only ever claims under that one type.
        Dictionary<string, string> _params = new Dictionary<string, string>()
                {
                    {"token",token },
                    {"type",os_type },
                    {"gid",gid.ToString() },
                    {"taskId",taskId.ToString() },
                    {"task_type","day_list" }
                };

        MyUnityWebRequest.Instance.myGet(url, _params, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                int code = (int)json["code"];
                if (code == 1)
                {
                    Debug.Log(true + "-----完成每日任务" + json);
                    if (callback != null)
                    {
                        callback(true, json);
                    }
                }
                else
                {
                    Debug.Log(false + "---完成每日任务---" + json);
                    if (callback != null)
                    {
                        callback(false, json);
                    }
                }
            }
        });
    }

    //持久化每日任务次数
    public void saveDayTaskCount(string tag, int count)
    {
        string url = NetModel.Instance.Serverurl + "api/saveDayTaskCount";
        string token = NetModel.Instance.Token;
        string os_type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;
        // tag is passed as given, and count goes out as its decimal text.
        Dictionary<string, string> _params = new Dictionary<string, string>()
                {
                    {"token",token },
                    {"type",os_type },
                    {"gid",gid.ToString() },
                    {"tag",tag },
                    {"count",count.ToString() }
                };

        // The reply is ignored: the lambda is empty and the method takes no callback, so a failed
        // save is not reported anywhere.
        MyUnityWebRequest.Instance.myGet(url, _params, (bool isOver, string data) =>
        {

        });
    }

    //打开红包
    public void OpenPackage(string open_type, Action<bool, JObject> callback = null)
    {
        // This path starts with Gameapi/ instead of api/, but it uses the same base URL and the
        // same common keys.
        string url = NetModel.Instance.Serverurl + "Gameapi/openRed";
        string token = NetModel.Instance.Token;
        string os_type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;
        // open_type is passed through unchanged as a string; no check is made on its value before
        // sending.
        Dictionary<string, string> _params = new Dictionary<string, string>()
                {
                    {"token",token },
                    {"type",os_type },
                    {"gid",gid.ToString() },
                    {"open_type",open_type }
                };
        MyUnityWebRequest.Instance.myGet(url, _params, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                int code = (int)json["code"];
                if (code == 1)
                {
                    Debug.Log(true + "-----打开红包" + json);
                    if (callback != null)
                    {
                        callback(true, json);
                    }
                }
                else
                {
                    Debug.Log(false + "---打开红包---" + json);
                    if (callback != null)
                    {
                        callback(false, json);
                    }
                }
            }
        });
    }

    //获取转盘数据
    public void GetRotaryTable(Action<bool, JObject> callback = null)
    {
        string url = NetModel.Instance.Serverurl + "api/luckyDraw";
        string token = NetModel.Instance.Token;
        string os_type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;
        // Only the three common keys are sent. The result reaches the caller as the parsed reply
        // in the callback.
        Dictionary<string, string> _params = new Dictionary<string, string>()
                {
                    {"token",token },
                    {"type",os_type },
                    {"gid",gid.ToString() }
                };

        MyUnityWebRequest.Instance.myGet(url, _params, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                int code = (int)json["code"];
                if (code == 1)
                {
                    Debug.Log(true + "-----转盘抽奖数据" + json);
                    if (callback != null)
                    {
                        callback(true, json);
                    }
                }
                else
                {
                    Debug.Log(false + "---转盘抽奖数据---" + json);
                    if (callback != null)
                    {
                        callback(false, json);
                    }
                }
            }
        });
    }

    //提现签到
    public void WithdrawalSignNew(float money, Action<bool, JObject> callback = null)
    {
        // The amount goes out as the text of the float, with a point whatever the device's locale. Result handling matches DoSgin.
        string url = NetModel.Instance.Serverurl + "api/withdrawalSignNew";
        string token = NetModel.Instance.Token;
        string os_type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;
        Dictionary<string, string> _params = new Dictionary<string, string>()
                {
                    {"token",token },
                    {"type",os_type },
                    {"gid",gid.ToString() },
                    {"money",money.ToString(CultureInfo.InvariantCulture) }
                };

        MyUnityWebRequest.Instance.myGet(url, _params, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                int code = (int)json["code"];
                if (code == 1)
                {
                    Debug.Log(true + "-----提现签到" + json);
                    if (callback != null)
                    {
                        callback(true, json);
                    }
                }
                else
                {
                    Debug.Log(false + "---提现签到---" + json);
                    if (callback != null)
                    {
                        callback(false, json);
                    }
                }
            }
        });
    }

    //修改图鉴抓到的次数
    public void UpdateMapCount(int id, int count, Action<bool, JObject> callback = null)
    {
        // Targets the Qwbtl/ path, and id is sent under the key mapid rather than id.
        string url = NetModel.Instance.Serverurl + "Qwbtl/updateMapCount";
        string token = NetModel.Instance.Token;
        string os_type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;
        Dictionary<string, string> _params = new Dictionary<string, string>()
                {
                    {"token",token },
                    {"type",os_type },
                    {"gid",gid.ToString() },
                    {"mapid",id.ToString() },
                    {"count",count.ToString() }
                };

        MyUnityWebRequest.Instance.myGet(url, _params, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                int code = (int)json["code"];
                if (code == 1)
                {
                    Debug.Log(true + "-----修改图鉴套中次数" + json);
                    if (callback != null)
                    {
                        callback(true, json);
                    }
                }
                else
                {
                    Debug.Log(false + "---修改图鉴套中次数---" + json);
                    if (callback != null)
                    {
                        callback(false, json);
                    }
                }
            }
        });
    }

    //修改图鉴红包
    public void UpdateMapRed(int mapid, int red, Action<bool, JObject> callback = null)
    {
        string url = NetModel.Instance.Serverurl + "Qwbtl/updateMapRed";
        string token = NetModel.Instance.Token;
        string os_type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;
        // mapid and red are both sent as the decimal text of the ints.
        Dictionary<string, string> _params = new Dictionary<string, string>()
                {
                    {"token",token },
                    {"type",os_type },
                    {"gid",gid.ToString() },
                    {"mapid",mapid.ToString() },
                    {"red",red.ToString() }
                };

        MyUnityWebRequest.Instance.myGet(url, _params, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                int code = (int)json["code"];
                if (code == 1)
                {
                    Debug.Log(true + "-----打开红包" + json);
                    if (callback != null)
                    {
                        callback(true, json);
                    }
                }
                else
                {
                    Debug.Log(false + "---打开红包---" + json);
                    if (callback != null)
                    {
                        callback(false, json);
                    }
                }
            }
        });
    }

    //更新用户信息
    public void UpdateUserInfo(float value, string key, int updateType, Action<bool> callback = null)
    {
        string url = NetModel.Instance.Serverurl + "api/updateUserInfo";
        string token = NetModel.Instance.Token;
        string os_type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;
        // value goes out with the invariant culture, so a device that uses a comma decimal
        // separator still sends 1.5 as "1.5". key.ToString() on a null key throws here, before any
        // request is made.
        Dictionary<string, string> _params = new Dictionary<string, string>()
                {
                    {"token",token },
                    {"type",os_type },
                    {"gid",gid.ToString() },
                    {"value",value.ToString(CultureInfo.InvariantCulture) },
                    {"key",key.ToString() },
                    {"updateType",updateType.ToString() }
                };

        MyUnityWebRequest.Instance.myGet(url, _params, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                int code = (int)json["code"];
                // The parsed reply is not passed on; the callback gets only true for code 1 and
                // false for anything else.
                if (code == 1)
                {
                    if (callback != null)
                    {
                        callback(true);
                    }
                }
                else
                {
                    if (callback != null)
                    {
                        callback(false);
                    }
                }
            }
        });
    }

 

    //金币兑换红包金额
    public void CoinExchangeRed(int coin, Action<bool> callback = null)
    {
        // coin is sent as decimal text, and no range or sign check is made before sending.
        string url = NetModel.Instance.Serverurl + "Qwbtl/coinExchangeRed";
        string token = NetModel.Instance.Token;
        string os_type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;
        Dictionary<string, string> _params = new Dictionary<string, string>()
                {
                    {"token",token },
                    {"type",os_type },
                    {"gid",gid.ToString() },
                    {"coin",coin.ToString() }
                };
        MyUnityWebRequest.Instance.myGet(url, _params, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                // The whole parsed reply is logged before the code is checked, so it appears for
                // both outcomes.
                Debug.Log("金币兑换红包金额返回数据----" + json);
                int code = (int)json["code"];
                // As with UpdateUserInfo, the caller sees only the boolean outcome and never the
                // reply.
                if (code == 1)
                {

                    if (callback != null)
                    {
                        callback(true);
                    }
                }
                else
                {

                    if (callback != null)
                    {
                        callback(false);
                    }
                }
            }
        });
    }


    //绑定微信成功后接结果json并传到后台
    public void bindOpenid(string json, Action<bool> callback = null)
    {
        // The argument is the JSON text of a bind result and is parsed before any request is
        // built; invalid JSON throws from JObject.Parse here.
        UnityEngine.Debug.Log("微信绑定返回结果：" + json);
        JObject obj = JObject.Parse(json);
        string url = NetModel.Instance.Serverurl + "Gameapi/bindOpenid";
        string token = NetModel.Instance.Token;
        string os_type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;
        // The openid, name, country and iconurl properties must all be present. The indexer
        // returns null for a missing one and ToString() on it throws, so no request is sent.
        string openid = obj["openid"].ToString();
        string name = obj["name"].ToString();
        string country = obj["country"].ToString();
        string iconurl = obj["iconurl"].ToString();

        Dictionary<string, string> _params = new Dictionary<string, string>()
                {
                    {"token",token },
                    {"type",os_type },
                    {"gid",gid.ToString() },
                    {"openid",openid },
                    {"name",name },
                    {"country",country },
                    {"iconurl",iconurl }
                };
        // The logged URL shows the token as asterisks, while the other values appear exactly as
        // they are sent.
        UnityEngine.Debug.Log("微信绑定成功请求后台数据：" + url + "?token=***" + "&type=" + os_type + "&gid=" + gid + "&openid=" + openid + "&name=" + name + "&country=" + country + "&iconurl=" + iconurl);

        MyUnityWebRequest.Instance.myGet(url, _params, (bool isOver, string data) =>
        {
            // This log runs before the completion flag is tested, so it records the body even when
            // isOver is false.
            UnityEngine.Debug.Log("微信请求后台返回结果：" + data);

            if (isOver)
            {
                JObject result = JObject.Parse(data);
                // The code is read through its text and int.Parse, not the cast used in the
                // earlier methods, so a non-integer code throws here.
                int code = int.Parse(result["code"].ToString());
                if (code == 1)
                {

                    if (callback != null)
                    {
                        callback(true);
                    }
                }
                else
                {

                    if (callback != null)
                    {
                        callback(false);
                    }
                }
            }
        });
    }

    //获取微信提现记录
    public void getWxWithdrawalLog(Action<bool, string> callback = null)
    {
        string url = NetModel.Instance.Serverurl + "Gameapi/getWxWithdrawalLog";
        string token = NetModel.Instance.Token;
        string os_type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;

        Dictionary<string, string> _params = new Dictionary<string, string>()
                {
                    {"token",token },
                    {"type",os_type },
                    {"gid",gid.ToString() }
                };

        MyUnityWebRequest.Instance.myGet(url, _params, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject obj = JObject.Parse(data);
                int code = int.Parse(obj["code"].ToString());
                // On success the unparsed body text is passed on, so the caller has to parse it
                // again. On failure the caller gets null instead of the body.
                if (code == 1)
                {
                    if (callback != null)
                    {
                        callback(true, data);
                    }
                }
                else
                {

                    if (callback != null)
                    {
                        callback(false, null);
                    }
                }
            }
        });
    }

    //微信提现
    public void withdrawalForWx(float money, Action<bool, string> callback = null)
    {
        // The amount is sent as the text of the float, with a point whatever the device's locale. The callback receives the raw body on
        // either outcome.
        string url = NetModel.Instance.Serverurl + "Gameapi/withdrawalForWx";
        string token = NetModel.Instance.Token;
        string os_type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;
        Dictionary<string, string> _params = new Dictionary<string, string>()
                {
                    {"token",token },
                    {"type",os_type },
                    {"gid",gid.ToString() },
                    {"money",money.ToString(CultureInfo.InvariantCulture) }
                };
        MyUnityWebRequest.Instance.myGet(url, _params, (bool isOver, string data) =>
        {
            // The body is logged before the flag check, whatever the outcome turns out to be.
            Debug.Log("提现请求返回结果：" + data);
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                int code = int.Parse(json["code"].ToString());
                if (code == 1)
                {
                    // callback?.Invoke performs the same null check that the other methods write
                    // out in full.
                    callback?.Invoke(true, data);
                }
                else
                {
                    callback?.Invoke(false, data);
                }
            }
        });
    }

    //試玩领取奖励
    public void updatePromoteTryPlayStatus(int id)
    {
        // This method takes no callback and returns nothing, so the caller has no way to learn the
        // outcome.
        string url = NetModel.Instance.Serverurl + "Gameapi/updatePromoteTryPlayStatus";
        string token = NetModel.Instance.Token;
        string os_type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;
        Dictionary<string, string> _params = new Dictionary<string, string>()
                {
                    {"token",token },
                    {"type",os_type },
                    {"gid",gid.ToString() },
                    {"id",id.ToString() }
                };
        MyUnityWebRequest.Instance.myGet(url, _params, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject json = JObject.Parse(data);
                int code = int.Parse(json["code"].ToString());
            }
        });
    }

    //抓取机当天在线时长修改接口
    public void updateOnlinedata()
    {
        string url = NetModel.Instance.Serverurl + "Qwbtl/updateOnlineData";
        string token = NetModel.Instance.Token;
        string os_type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;
        // count is always the literal "1", so every call sends the same value.
        Dictionary<string, string> _params = new Dictionary<string, string>()
                {
                    {"token",token },
                    {"type",os_type },
                    {"gid",gid.ToString() },
                    {"count","1" }
                };
        MyUnityWebRequest.Instance.myGet(url, _params, (bool isOver, string data) =>
        {
            if (isOver)
            {
                // This message is logged whenever the flag is true, before the code is examined.
                Debug.Log("修改在线时长成功!");
                JObject json = JObject.Parse(data);
                int code = int.Parse(json["code"].ToString());
                if (code == 1)
                {
                    // Only on code 1 does it fetch fresh online data through NetControl, so the
                    // re-read follows an update the server accepted. Any other code triggers
                    // nothing.
                    NetControl.Instance.GetOnlineData();
                }
            }
        });
    }

}
