/*
 * Runs the red-packet pop-up. Init reads an open type string from args[0], sets up the description
 * text and close button, and shows the information flow ad. OpenClick then sends that type either
 * straight to an opening path or through a rewarded video first. OpenCallBack and
 * OpenHandBookCallBack ask the server through OpenPackage and, on success, flip the open button
 * and hand the returned money to GetRedView. OpenTurnCallBack instead flips the button and shows
 * money_num, which Init already parsed from args[1]. The ispost flag is shared by all three paths,
 * so a second tap is ignored while one is pending, and CloseWin leaves without opening and reports
 * false to the caller.
 */
using DG.Tweening;
using Newtonsoft.Json.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;

public class RedPackView : BasePop
{
    [Tooltip("UI-关闭按钮")]
    public Button close_btn;

    [Tooltip("UI-开红包按钮")]
    public Button open_btn;

    [Tooltip("UI-领取方式描述")]
    public Text open_des;

    /// <summary>
    /// Kept from Init so that CloseWin or the result window can report back to whoever opened this
    /// one; SetOpenView forwards them unchanged.
    /// </summary>
    private Action<bool>[] callback_self;
    private object[] args_self;
    private string pagername_self;
    /// <summary>
    /// Set in Init from args[0]. OpenClick rewrites it to "11" for types 2, 5, 6 and 12 before
    /// opening, so in those cases OpenPackage receives "11".
    /// </summary>
    private string open_type;
    /// <summary>
    /// Only filled for types 5 and 7, where the amount arrives in args[1] rather than from
    /// OpenPackage.
    /// </summary>
    private float money_num;
    private bool ispost;

    public override void Init(Action<bool>[] callbackArr = null, object[] args = null, string pagername = null)
    {
        callback_self = callbackArr;
        args_self = args;
        pagername_self = pagername;
        // args must hold at least one element; types 5, 7 and 11 also read args[1].
        open_type = args[0].ToString();
        Debug.Log(args[0].ToString() + "open_type");
        open_des.text = "看视频领取哦";
        // The description and close button start hidden, and only the cases below that need them
        // turn them back on.
        open_des.gameObject.SetActive(false);
        close_btn.gameObject.SetActive(false);
        AdControl.Instance.showInfomationFlow();
        bool is_set_time = false;
        switch (open_type)
        {
            case "1":    //金皮宣传
                open_des.gameObject.SetActive(true);
                is_set_time = true;
                break;
            case "12":    //抽皮肤红包
                open_des.gameObject.SetActive(true);
                is_set_time = true;
                break;
            case "2":    //皮肤宣传
                is_set_time = false;
                break;
            case "3":    //新人
                open_des.text = "新人红包";
                open_des.gameObject.SetActive(true);
                is_set_time = false;
                break;
            case "4":    //集卡
                is_set_time = false;
                break;
            case "5":    //服务器返回
                // float.Parse throws if args[1] is not numeric text.
                money_num = float.Parse(args[1].ToString());
                Debug.Log(money_num + "获得金额");
                is_set_time = false;
                break;
            case "6":    //转盘
                is_set_time = false;
                break;
            case "7":    //转盘服务器返回
                money_num = float.Parse(args[1].ToString());
                Debug.Log(money_num + "获得金额");
                is_set_time = false;
                break;
            case "11":    //抽皮肤红包视频后真正开红包
                open_des.gameObject.SetActive(true);
                is_set_time = true;
                break;

        }
        float timeCount = 0;
        // For types 1, 11 and 12 the close button appears after a 1-second tween from 0 to 1. For
        // every other type it stays hidden, so the user can leave only by opening.
        if (is_set_time)
        {
            timeCount = 0;
            DOTween.To(() => timeCount, x => timeCount = x, 1, 1).OnComplete(() =>
            {
                timeCount = 0;
                close_btn.gameObject.SetActive(true);
            });
        }
    }

    public void OpenClick()
    {
        AudioController.Instance.PlayMusicByName(AudioTags.Click);
        AdControl.Instance.hideInfomationFlow();
        switch (open_type)
        {
            case "1":   //金皮宣传
                // The callback opens the packet whatever isOver reports.
                AdControl.Instance.playRewardedVideoAd(0, (isOver, adid) =>
                {
                    OpenCallBack();
                });
                break;
            case "2":   //皮肤宣传
                open_type = "11";
                OpenCallBack();
                break;
            case "3":   //新人
                OpenCallBack();
                break;
            case "4":   //集卡
                OpenCallBack();
                break;
            case "5":   //服务器返回
                open_type = "11";
                OpenTurnCallBack();
                break;
            case "6":   //转盘
                open_type = "11";
                OpenCallBack();
                break;
            case "7":
                OpenTurnCallBack();
                break;
            case "8":
                break;

            case "11":
                // Here args_self[1] carries an integer id, which OpenHandBookCallBack passes on to
                // UpdateMapRed.
                int id = int.Parse(args_self[1].ToString());
                AdControl.Instance.playRewardedVideoAd(0, (isOver, adid) =>
                {
                    OpenHandBookCallBack(id);
                });
                break;

            case "12":
                open_type = "11";
                AdControl.Instance.playRewardedVideoAd(0, (isOver, adid) =>
                {
                    OpenCallBack();
                });
                break;
        }
    }

    private void OpenCallBack()
    {
        // ispost is cleared as soon as the server answers, even on failure. A failed request shows
        // nothing, and the button can be tapped again.
        if (ispost)
        {
            return;
        }
        ispost = true;
        DynamicNetRequest.Instance.OpenPackage(open_type, (result, data) =>
        {
            ispost = false;
            if (result)
            {
                // Scaling X to -1 over 0.5 seconds flips the button, and the scale is reset to 1
                // before switching windows.
                open_btn.transform.DOScaleX(-1, 0.5f).OnComplete(() =>
                {
                    open_btn.gameObject.transform.localScale = new Vector3(1, 1, 1);
                    SetOpenView(data);
                });
            }
        });
    }

    private void SetOpenView(JObject data)
    {
        // The response must carry data.money as numeric text.
        float money = float.Parse(data["data"]["money"].ToString());
        // This window closes first. GetRedView then receives the amount plus true, along with this
        // window's callbacks and pager name, so it reports to the same caller.
        PopControl.Instance.CloseWindowByName(PopModel.RedPackView);
        object[] objs = { money, true };

        PopControl.Instance.ShowWindowByName(PopModel.GetRedView, callback_self, objs, pagername_self);
    }

    private void OpenTurnCallBack()
    {
        if (ispost)
        {
            return;
        }
        ispost = true;
        // Unlike the server paths, ispost stays set until the flip animation finishes. GetRedView
        // gets only money_num and no callbacks.
        open_btn.transform.DOScaleX(-1, 0.5f).OnComplete(() =>
        {
            ispost = false;
            open_btn.gameObject.transform.localScale = new Vector3(1, 1, 1);
            PopControl.Instance.CloseWindowByName(PopModel.RedPackView);
            object[] objs = { money_num };
            PopControl.Instance.ShowWindowByName(PopModel.GetRedView, null, objs, pagername_self);
        });
    }

    private void OpenHandBookCallBack(int id)
    {
        if (ispost)
        {
            return;
        }
        ispost = true;
        // UpdateMapRed is sent with the id and 1 before the package request, without waiting for a
        // reply.
        DynamicNetRequest.Instance.UpdateMapRed(id, 1, null);
        DynamicNetRequest.Instance.OpenPackage(open_type, (result, data) =>
        {
            ispost = false;
            if (result)
            {
                open_btn.transform.DOScaleX(-1, 0.5f).OnComplete(() =>
                {
                    open_btn.gameObject.transform.localScale = new Vector3(1, 1, 1);
                    SetOpenView(data);
                });
            }
        });
    }

    public void CloseWin()
    {
        AdControl.Instance.playScreenViderAd();
        // Checked against the current open_type, after any rewrite by OpenClick.
        if (open_type == "12")
        {
            AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25610);
        }
        AdControl.Instance.hideInfomationFlow();
        AudioController.Instance.PlayMusicByName(AudioTags.Click);
        // The pager is shown again before the first callback gets false and the window closes.
        if (pagername_self != null)
        {
            PopControl.Instance.ShowPager(pagername_self);
        }
        if (callback_self != null && callback_self.Length > 0)
        {
            callback_self[0](false);
        }

        PopControl.Instance.CloseWindowByName(PopModel.RedPackView);
    }
    
}
