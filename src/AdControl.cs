/*
 * Sends ad and analytics requests to the Android side through AndroidRequest.Instance, with the ad
 * kind chosen by the integer passed to showAd or closeAd. When realAndroid is false, each show,
 * hide and event method returns before the Android call, and the rewarded video instead answers
 * itself as completed. A rewarded request stores its type and callback and blocks further requests
 * until getAdState runs. getAdState is reached from the Android callback component or from the
 * off-device path. It reopens the gate and, on a completed view, counts toward "ad" daily tasks
 * and invokes the stored callback.
 */
using UnityEngine;
using System;

public class AdControl
{
    //单例
    private static AdControl _instace;
    public static AdControl Instance
    {
        get
        {
            if (_instace == null)
            {
                _instace = new AdControl();
            }
            return _instace;
        }
    }

    /// <summary>
    /// When false, ads and events never reach Android, so the game can run in the editor.
    /// </summary>
    public bool realAndroid = true;
    /// <summary>
    /// True while no rewarded video request is pending; a request made before getAdState answers is
    /// dropped.
    /// </summary>
    private bool adFlig = true;
    private int adtype;
    /// <summary>
    /// Holds the rewarded request's callback until getAdState answers; a later request replaces it.
    /// </summary>
    private Action<bool,int> callback;
    #region 横幅广告

    /// <summary>
    /// 显示横幅广告
    /// </summary>
    public void showBanner()
    {
        if (!realAndroid)
        {
            return;
        }

        // The banner uses argument 1 for both show and close; every ad kind shares these two
        // Android method names and differs only by this number.
        AndroidRequest.Instance.Call("showAd", new object[] { 1 });
    }

    /// <summary>
    /// 隐藏横幅广告
    /// </summary>
    public void hideBanner()
    {
        if (!realAndroid)
        {
            return;
        }
        AndroidRequest.Instance.Call("closeAd", new object[] { 1 });
    }

    #endregion


    #region 信息流广告

    /// <summary>
    /// 显示信息流广告
    /// </summary>
    public void showInfomationFlow()
    {
        Debug.Log("显示信息流广告");
        if (!realAndroid)
        {
            return;
        }
        //设置广告的位置
        AndroidRequest.Instance.Call("showAd", new object[] { 0 });
    }

    /// <summary>
    /// 隐藏信息流广告
    /// </summary>
    public void hideInfomationFlow()
    {
        Debug.Log("隐藏信息流广告");
        if (!realAndroid)
        {
            return;
        }
        AndroidRequest.Instance.Call("closeAd", new object[] { 0 });
    }
    #endregion

    #region 插屏广告
    //插屏广告
    public void showScreenInsertion()
    {
        if (!realAndroid)
        {
            return;
        }
        //设置广告的位置
        AndroidRequest.Instance.Call("showAd", new object[] { 2 });
    }
    #endregion

    #region 激励视频广告

    /// <summary>
    /// 播放激励视频
    /// </summary>
    public void playRewardedVideoAd(int _adtype = 0,Action<bool,int> _callback = null)
    {
        if (!adFlig)
        {
            return;
        }
        Debug.Log("播放激励视频");

        // Cleared before the Android call, so a repeated tap while the video plays returns at the
        // check above.
        adFlig = false;
        adtype = _adtype;
        callback = _callback;

        if (!realAndroid)
        {
            // Off device the request is answered at once as completed, so the callback runs before
            // this method returns, with the stored type.
            getAdState(1, _adtype);
            return;
        }
        AndroidRequest.Instance.Call("showAd", new object[] { 4 });
    }

    /// <summary>
    /// 获取广告的状态(1：展示完成，0：展示未完成)
    /// </summary>
    public void getAdState(int state,int adtype)
    {
        // Any nonzero state counts as complete. On an incomplete view the flag is cleared, but the
        // callback is not invoked. The callback gets the type stored by the request, since Android
        // reports none.
        bool isover = state == 0 ? false : true;
        Debug.Log("视频回调：" + isover);
        adFlig = true;
        if (isover)
        {
            // Each completed view adds 1 to the daily tasks of type "ad"; Statistics also reports
            // it to the server.
            Statistics.Instace.saveDayStatic(Contants.task_ad, 1);
            callback?.Invoke(isover,this.adtype);
        }
    }

    #endregion

    #region 全屏视频广告

    /// <summary>
    /// 播放全屏视频
    /// </summary>
    public void playScreenViderAd()
    {
        if (!realAndroid)
        {
            return;
        }
        Debug.Log("播放全屏视频");
        AndroidRequest.Instance.Call("showAd", new object[] { 3 });
    }
    #endregion
    #region 添加友盟打点

    /// <summary>
    /// 添加友盟打点
    /// </summary>
    /// <param name="str"></param>
    public void saveAppStaticCum(string str)
    {
        Debug.Log("添加埋点：" + str);
        if (!realAndroid)
        {
            return;
        }
        // The event name is passed unchanged to the Android "event" method.
        AndroidRequest.Instance.Call("event", new object[] { str });
    }
    #endregion
}
