/*
 * Runs the startup login and data loading against the game server. Initlogin reuses a token saved
 * in PlayerPrefs when it can, and otherwise authorizes by a device id. Either way, GetUserInfo
 * fetches the user record, and its first success starts the balance request, which then starts the
 * list and config requests. Each reply fills a field of GameData.Instance, and the replies that
 * count as loading steps call LoadingProgress, which sets NetModel.IsNet once eight have reported.
 * Every request reads NetModel's token and gid when it is built, so login must set them first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class NetControl
{
    private static NetControl _instance;
    /// <summary>  
    /// 授权token加载情况统计
    /// </summary>
    private int loadCount;
    /// <summary>
    /// This is a plain object, not a MonoBehaviour. It is created on first access and then held in
    /// the static field.
    /// </summary>
    public static NetControl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new NetControl();
            }
            return _instance;
        }
    }
    public void Initlogin()
    {
        AppLogin();
    }
    /// <summary>
    /// debug自己登录产生的Token未登录成功，新授权
    /// </summary>
    private void AppLogin()
    {
        string appName = NetModel.Instance.Game;
        // PlayerPrefs.GetString returns an empty string for a missing key, so a first launch falls
        // through to device authorization. The key is "loginData" plus the game name, the same key
        // NetModel.LoginData reads and writes.
        string LoginData = PlayerPrefs.GetString("loginData"+ appName);
        if(LoginData == null || LoginData == "")
        {
            AppgetDevice();
            return;
        }
        else if(JObject.Parse(LoginData)["userinfo"]==null)
        {
            AppgetDevice();
            return;
        }
        else if(JObject.Parse(LoginData)["userinfo"]["token"]==null||JObject.Parse(LoginData)["userinfo"]["uid"]==null)
        {
            AppgetDevice();
            return;
        }
        // The saved token and gid replace NetModel's defaults before GetUserInfo builds its
        // request from them.
        NetModel.Instance.Token = JObject.Parse(LoginData)["userinfo"]["token"].ToString();
        NetModel.Instance.Gid = (int)JObject.Parse(LoginData)["autho"]["gid"];
        GetUserInfo(true);
    }
    /// <summary>
    /// 模拟获取手机唯一id
    /// </summary>
    private void AppgetDevice()
    {
        // This default id is kept on iPhone and on any platform not listed in the switch.
        string device = "abcdefggg";
        switch (Application.platform)// 判断平台获取唯一标识● 
        {

            case RuntimePlatform.WindowsEditor:
                Debug.Log("WindowsEditor----------本地测试");
                device = "dg5ssf";
                break;
            case RuntimePlatform.IPhonePlayer:
                Debug.Log("IPhonePlayer");
                break;
            case RuntimePlatform.Android:
                if (!AdControl.Instance.realAndroid)
                {
                    // Random.Range with int bounds excludes the upper bound, so each of the five
                    // appended digits is 0 through 8, giving a suffix such as 30718. Each call
                    // builds a new id.
                    device = device + UnityEngine.Random.Range(0, 9) + UnityEngine.Random.Range(0, 9) + UnityEngine.Random.Range(0, 9) + UnityEngine.Random.Range(0, 9) + UnityEngine.Random.Range(0, 9);
                }
                else
                {
                    // A real Android build takes the id from AndroidRequest's getDeviceId call
                    // instead.
                    device = AndroidRequest.Instance.Call<string>("getDeviceId");
                }
                Debug.Log("Android device: " + device);
                break;
        }
        GetDevice(device);
    }


    /// <summary>
    /// 根据id授权登录获取token，第一步
    /// </summary>
    public void GetDevice(string device)
    {
        // This is the first step of device login, sending device, game and OS type.
        string url = NetModel.Instance.Serverurl + "userapp/getwxToken";
        Dictionary<string, string> paramList = new Dictionary<string, string>
        {
            { "device",device },
            { "game", NetModel.Instance.Game },
            { "type",NetModel.Instance.OsType }
        };
        Debug.Log(paramList);
        MyUnityWebRequest.Instance.myGet(url, paramList, (bool isOver, string data) =>
        {
            // On code 1 the reply text is saved as LoginData so the next launch can reuse it
            // through AppLogin, and the token and gid are set for GetUserInfo. Any other code, or
            // an unfinished request, ends the chain here.
            if (isOver)
            {
                JObject useInfo = JObject.Parse(data);
                if ((int)useInfo["code"] == 1)
                {
                    // device授权登录使用
                    useInfo["autho"]["openid"] = device;
                    NetModel.Instance.LoginData = data;
                    NetModel.Instance.Token = useInfo["userinfo"]["token"].ToString();
                    NetModel.Instance.Gid = (int)useInfo["autho"]["gid"];
                    GetUserInfo(true);
                }

            }
        });
    }
    /// <summary>
    /// 加载逻辑判断
    /// </summary>
    public void LoadingProgress()
    {
        // Eight calls complete loading: one each from the user-info, balance and handbook replies,
        // plus the five list replies the balance reply starts (sign list, day tasks, lucky draw,
        // online data and sign info). The WeChat binding and more-games replies do not count.
        // loadCount never resets, so IsNet stays true once set.
        loadCount++;
        if (loadCount >= 8)
        {
            NetModel.Instance.IsNet = true;
        }
    }
    /// <summary>
    /// 根据token码对应服务器第二步授权登录获取用户信息
    /// </summary>
    /// <param name="isLogin"></param>
    private void GetUserInfo(bool isLogin=false)
    {
        // isLogin picks the path. The login path checks the code and chains further requests. The
        // other path posts and overwrites user_data from any finished reply without looking at the
        // code.
        Debug.Log("GetUserInfo---1");
        string url = NetModel.Instance.Serverurl + "api/getUserInfo";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;
        Dictionary<string, string> paramList = new Dictionary<string, string>();
        paramList.Add("token", token);
        paramList.Add("type", type);
        paramList.Add("gid", gid.ToString());
        if (isLogin)
        {
            MyUnityWebRequest.Instance.myGet(url, paramList, (bool isOver, string data) =>
            {
                if (isOver)
                {
                    JObject jobject = JObject.Parse(data);
                    if(int.Parse(jobject["code"].ToString()) == 1)
                    {
                        GameData.Instance.user_data = JsonConvert.DeserializeObject<UserData>(data);
                        Debug.Log(true + "-----获取用户数据信息" + data);
                        // Only the first success starts the balance request, whose reply writes
                        // into user_data, so it must come after this one.
                        if (isFirstUserInfo)
                        {
                            isFirstUserInfo = false;
                            Debug.Log("GetUserInfo---2");
                            GetRedBalance();
                        }
                        LoadingProgress();
                        // The handbook request runs on every successful user-info reply, unlike
                        // the balance request, which runs once.
                        GetHandbookConfig();
                    }
                    else
                    {
                        // Any code other than 1 (a saved token that has expired, say) logs in by
                        // device again and logs a stat event each time, so loading advances only
                        // after the server returns code 1.
                        AppgetDevice();
                        AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25624);
                        Debug.Log("请求出错--GetUserInfo" + jobject["msg"].ToString());
                    }
                    
                }
            });
            return;
        }
        // This refresh path deserializes the reply straight into user_data, whatever its code.
        MyUnityWebRequest.Instance.myPost(url, paramList, (bool isOver, string data) =>
        {
            if(isOver)
            {
                GameData.Instance.user_data = JsonConvert.DeserializeObject<UserData>(data);
            }
        });
    }

    
    //获得用户余额信息
    private void GetRedBalance()
    {
        Debug.Log("GetUserInfo---3");
        string url = NetModel.Instance.Serverurl + "Gameapi/getRedBalance";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;
        Dictionary<string, string> paramList = new Dictionary<string, string>();
        paramList.Add("token", token);
        paramList.Add("type", type);
        paramList.Add("gid", gid.ToString());
        MyUnityWebRequest.Instance.myGet(url, paramList, (bool isOver, string data) =>
        {
            if(isOver)
            {
                JObject jobject = JObject.Parse(data);
                Debug.Log(jobject + "-----获得用户余额信息");

                
                // Success needs code 1 and a non-empty data.money string. Any other reply logs the
                // stat event and re-sends the request at once, so it repeats until the server
                // accepts it.
                if (int.Parse(jobject["code"].ToString()) == 1 && jobject["data"]["money"].ToString().Length>0)
                {
                    GameData.Instance.redbalance_data = JsonConvert.DeserializeObject<RedBalanceData>(data);
                    // NewUser becomes 1 when Money is above zero and 0 otherwise: a Money of 0.3
                    // gives 1, and 0 gives 0. This writes into user_data, which the user-info
                    // reply has already filled.
                    GameData.Instance.user_data.Data.NewUser = GameData.Instance.redbalance_data.Data.Money > 0 ? 1:0;
                    Debug.Log(true + "-----获得用户余额信息");
                    LoadingProgress();
                    // These seven requests go out together, and their replies can arrive in any
                    // order. Only the first five call LoadingProgress, so IsNet does not wait on
                    // the binding or more-games replies.
                    GetSginList();
                    GetDayTaskList();
                    LuckDrawList();
                    GetOnlineData();
                    GetSignInfoNew();
                    getWxBindConfig();
                    getAppGamePromoteConfig();
                }
                else
                {
                    AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25624);
                    Debug.Log("请求出错--GetRedBalance" + jobject["msg"].ToString());
                    GetRedBalance();
                }
            }
        });
        
        
    }

    //获取图鉴配置
    private void GetHandbookConfig()
    {
        string url = NetModel.Instance.Serverurl + "Qwbtl/getHandbookConfig";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;
        Dictionary<string, string> paramList = new Dictionary<string, string>();
        paramList.Add("token", token);
        paramList.Add("type", type);
        paramList.Add("gid", gid.ToString());
        MyUnityWebRequest.Instance.myGet(url, paramList, (bool isOver, string data) =>
        {
            
            if (isOver)
            {
                JObject jobject = JObject.Parse(data);
                // Code 1 fills goods_data and counts one loading step. Other codes re-send the
                // request immediately.
                if (int.Parse(jobject["code"].ToString()) == 1)
                {
                    GameData.Instance.goods_data = JsonConvert.DeserializeObject<GoodsData>(data);
                    Debug.Log(true + "-----获取图鉴配置信息");
                    LoadingProgress();

                }
                else
                {
                    AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25624);
                    Debug.Log("请求出错--GetHandbookConfig" + jobject["msg"].ToString());
                    GetHandbookConfig();
                }
            }
        });
        
    }

    //获得签到列表
    private void GetSginList()
    {
        string url = NetModel.Instance.Serverurl + "api/getSginList";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;
        Dictionary<string, string> paramList = new Dictionary<string, string>();
        paramList.Add("token", token);
        paramList.Add("type", type);
        paramList.Add("gid", gid.ToString());

        MyUnityWebRequest.Instance.myGet(url, paramList, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject jobject = JObject.Parse(data);
                // Code 1 fills sign_data and counts a loading step. A failure re-sends the same
                // request at once.
                if (int.Parse(jobject["code"].ToString()) == 1)
                {
                    GameData.Instance.sign_data = JsonConvert.DeserializeObject<SignData>(data);
                    Debug.Log(true + "-----获取获得签到列表");
                    LoadingProgress();
                }
                else
                {
                    AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25624);
                    Debug.Log("请求出错--GetSginList" + jobject["msg"].ToString());
                    GetSginList();
                }
            }
        });
    }

    
    //获取任务列表
    private void GetDayTaskList()
    {
        string url = NetModel.Instance.Serverurl + "api/getDayTaskList";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;
        Dictionary<string, string> paramList = new Dictionary<string, string>();
        paramList.Add("token", token);
        paramList.Add("type", type);
        paramList.Add("gid", gid.ToString());
        // This request alone adds task_type, asking for the daily list.
        paramList.Add("task_type", "day_list");
        MyUnityWebRequest.Instance.myGet(url, paramList, (bool isOver,string data) =>
        {
            if(isOver)
            {
                JObject jobject = JObject.Parse(data);
                // Code 1 fills task_data and counts a loading step. Any other code repeats the
                // request.
                if (int.Parse(jobject["code"].ToString()) == 1)
                {
                    GameData.Instance.task_data = JsonConvert.DeserializeObject<TaskData>(data);
                    Debug.Log(true + "-----获取任务列表信息");
                    LoadingProgress();
                }
                else
                {
                    AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25624);
                    Debug.Log("请求出错--GetDayTaskList" + jobject["msg"].ToString());
                    GetDayTaskList();
                }
            }    
        });
    }
    //获得抽奖转盘列表
    private void LuckDrawList()
    {
        string url = NetModel.Instance.Serverurl + "api/luckyDrawList";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;
        Dictionary<string, string> paramList = new Dictionary<string, string>();
        paramList.Add("token", token);
        paramList.Add("type", type);
        paramList.Add("gid", gid.ToString());
        MyUnityWebRequest.Instance.myGet(url, paramList, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject jobject = JObject.Parse(data);
                // Code 1 fills turntable_data and counts a loading step. Other codes re-send.
                if (int.Parse(jobject["code"].ToString()) == 1)
                {
                    GameData.Instance.turntable_data = JsonConvert.DeserializeObject<TurnTableData>(data);
                    Debug.Log(true + "-----获得抽奖转盘列表");
                    LoadingProgress();
                }
                else
                {
                    AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25624);
                    Debug.Log("请求出错--LuckDrawList" + jobject["msg"].ToString());
                    LuckDrawList();
                }
            }
        });
    }
    //获取在线时长红包数据

    public void GetOnlineData()
    {
        // This method is public, and every successful call adds to loadCount. Calls from outside
        // the startup chain therefore also count toward the eight steps.
        string url = NetModel.Instance.Serverurl + "Qwbtl/getOnlineData";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;
        Dictionary<string, string> paramList = new Dictionary<string, string>();
        paramList.Add("token", token);
        paramList.Add("type", type);
        paramList.Add("gid", gid.ToString());
        MyUnityWebRequest.Instance.myGet(url, paramList, (bool isOver, string data) =>
        {
            if (isOver)
            {
                
                JObject jobject = JObject.Parse(data);
                // Code 1 fills online_data and counts a loading step. A failure calls this method
                // again.
                if(int.Parse(jobject["code"].ToString()) == 1)
                {
                    GameData.Instance.online_data = JsonConvert.DeserializeObject<OnlineData>(data);
                    Debug.Log(true + "-----获得在线时长红包数据：" + data);
                    LoadingProgress();
                }
                else
                {
                    AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25624);
                    Debug.Log("请求出错--GetOnlineData" + jobject["msg"].ToString());
                    GetOnlineData();
                }
            }

        });
    }

    //获取提现界面连续签到列表
    private void GetSignInfoNew()
    {
        string url = NetModel.Instance.Serverurl + "api/getSignInfoNew";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;
        Dictionary<string, string> paramList = new Dictionary<string, string>();
        paramList.Add("token", token);
        paramList.Add("type", type);
        paramList.Add("gid", gid.ToString());
        MyUnityWebRequest.Instance.myGet(url, paramList, (bool isOver, string data) =>
        {
            if (isOver)
            {
                JObject jobject = JObject.Parse(data);
                // The whole reply is logged before the code is checked, so failed replies show
                // here too.
                Debug.Log(jobject + "-----获得提现界面连续签到列表");
                // Code 1 fills tixiansign_data and counts a loading step. Other codes re-send.
                if (int.Parse(jobject["code"].ToString()) == 1)
                {
                    GameData.Instance.tixiansign_data = JsonConvert.DeserializeObject<TiXianSignData>(data);
                    Debug.Log(true + "-----获得提现界面连续签到列表");
                    LoadingProgress();
                }
                else
                {
                    AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25624);
                    Debug.Log("请求出错--GetSignInfoNew" + jobject["msg"].ToString());
                    GetSignInfoNew();
                }
            }
        });
    }


    //获取微信绑定配置
    public void getWxBindConfig()
    {
        string url = NetModel.Instance.Serverurl + "Api/getWxbinding";
        string token = NetModel.Instance.Token;
        string type = NetModel.Instance.OsType;
        int gid = NetModel.Instance.Gid;
        Dictionary<string, string> paramList = new Dictionary<string, string>();
        paramList.Add("token", token);
        paramList.Add("type", type);
        paramList.Add("gid", gid.ToString());
        MyUnityWebRequest.Instance.myGet(url, paramList, (bool isOver, string data) =>
        {
            if (isOver)
            {

                JObject jobject = JObject.Parse(data);
                if (int.Parse(jobject["code"].ToString()) == 1)
                {
                    JToken jData = jobject["data"];
                    Debug.Log("bindType:"+ jData["bindType"]);
                    Debug.Log(true + "-----获取微信绑定配置信息"+ jobject["data"] + (int.Parse(jobject["data"]["isBind"].ToString())!=0)+ (jobject["data"]["bindType"].ToString().Length>0));
                    // isBind is true for any non-zero value, so 2 also counts as bound. bind_type
                    // keeps its previous value when bindType comes back empty.
                    GameData.Instance.isBind = int.Parse(jobject["data"]["isBind"].ToString()) != 0 ? true : false;
                    if(jobject["data"]["bindType"].ToString().Length > 0)
                    {
                        GameData.Instance.bind_type = int.Parse(jobject["data"]["bindType"].ToString());
                    }
                    return;

                }
                else
                {
                    // A failed reply is not retried here and never counts as a loading step.
                    AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25624);
                }
            }
        });
    }

    //获取更多游戏数据
    public void getAppGamePromoteConfig()
    {
        string url = NetModel.Instance.Serverurl + "Gameapi/getAppGamePromoteConfig";
        string token = NetModel.Instance.Token;
        // This request sends the literal type string set here rather than NetModel.OsType.
        string type = "andriod";
        int gid = NetModel.Instance.Gid;
        Dictionary<string, string> paramList = new Dictionary<string, string>();
        paramList.Add("token", token);
        paramList.Add("type", type);
        paramList.Add("gid", gid.ToString());
        Debug.Log(url + "?type=" + type + "&gid=" + gid);
        MyUnityWebRequest.Instance.myGet(url, paramList, (bool isOver, string data) =>
        {
            if (isOver)
            {

                JObject jobject = JObject.Parse(data);
                Debug.Log("更多游戏列表："+jobject);
                // Code 1 fills more_game. Other codes are not retried, and this reply never counts
                // toward loading.
                if (int.Parse(jobject["code"].ToString()) == 1)
                {
                    GameData.Instance.more_game = JsonConvert.DeserializeObject<MoreGame>(data);
                }
                else
                {
                    AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25624);
                }
            }
        });
    }

    /// <summary>
    /// This starts true and is cleared on the first successful user-info reply. Later successes,
    /// for example from a repeated Initlogin, therefore do not start a second balance chain.
    /// </summary>
    private bool isFirstUserInfo = true;    
}
