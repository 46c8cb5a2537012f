/*
 * A reward popup that takes a reward type key in args[0] and a count in args[1], shows "X" plus
 * the count and an icon from SpriteControl.IconGet, and shows the info-flow ad. Only ring rewards
 * are credited here, through MoneyUiControl.AddRing. CloseWin hides the ad, closes the window,
 * runs the first callback and then reopens pagername if one was given.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
public class GetRewardView : BasePop
{
    public Text reward_num;
    public Image icon_spr;
    private Action<bool>[] callback_self = null;
    private string pagername_self = null;
    private string type;
    private string count;
    public override void Init(Action<bool>[] callbackArr = null, object[] args = null,string pagername=null)
    {
        Debug.Log("进来了：" + args);
        callback_self = callbackArr;
        pagername_self = pagername;
        // IconGet looks the type up in a dictionary that SpriteView fills only with "ring" and
        // "red", so any other type throws.
        type = args[0].ToString();
        count = args[1].ToString();
        reward_num.text ="X"+ count;
        icon_spr.sprite = SpriteControl.Instance.IconGet(type);
        if (type == Contants.AWARD_RING)
        {
            // count must be an integer string, or int.Parse throws.
            MoneyUiControl.Instance.AddRing(int.Parse(count));
        }

        AdControl.Instance.showInfomationFlow();
    }
    public void CloseWin()
    {
        AdControl.Instance.hideInfomationFlow();
        AudioController.Instance.PlayMusicByName(AudioTags.Click);
        PopControl.Instance.CloseWindowByName(PopModel.GetRewardView);
        // The callback runs before the pager is shown again.
        if (callback_self != null && callback_self.Length > 0)
        {
            callback_self[0].Invoke(true);
        }
        if (pagername_self != null)
        {
            Debug.Log(pagername_self);
            PopControl.Instance.ShowPager(pagername_self);
        }
    }
}
