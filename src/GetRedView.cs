/*
 * A reward popup for a cash amount passed in args[0], which it rounds to two decimals and shows in
 * 元. Any amount other than exactly 6.66 is credited as coins at 10000 per unit through
 * MoneyUiControl. 6.66 instead sets the wallet Money directly and records a statistic. BtnClick
 * closes the window and then CloseWin hides the info-flow ad, reopens pagername if one was given,
 * and runs the callbacks.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
public class GetRedView : BasePop
{
    [Tooltip("UI-钱包金额显示")]
    public Text money_lab = null;
    private Action<bool>[] callback_self = null;
    private object[] args_self = null;
    private string pagername_self = null;
    private float count = 0;
    public override void Init(Action<bool>[] callbackArr = null, object[] args = null, string pagername = null)
    {
        callback_self = callbackArr;
        args_self = args;
        pagername_self = pagername;
        // args must be non-null and args[0] must parse as a float; otherwise Init throws.
        count = float.Parse(args[0].ToString());
        //显示系统价格
        decimal m = Math.Round(Convert.ToDecimal(count), 2, MidpointRounding.AwayFromZero);
        money_lab.text = m + "元";
        Debug.Log("是否添加： " + m + " " + (m == 6.66M));
        if (m != 6.66M)
        {
            // 0.13 becomes 1300 coins; the cast drops any fraction left over.
            MoneyUiControl.Instance.AddCoin((int)(m * 10000));
        }
        else
        {
            AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25602);
            // Assigns rather than adds, so the balance becomes exactly 6.66.
            GameData.Instance.redbalance_data.Data.Money = (float)m;
            MoneyUiControl.Instance.UpdateUIShow();
        }
        AdControl.Instance.showInfomationFlow();
    }
    public void BtnClick()
    {
        AudioController.Instance.PlayMusicByName(AudioTags.Click);

        PopControl.Instance.CloseWindowByName(PopModel.GetRedView);
        CloseWin();
    }
    private void CloseWin()
    {
        AdControl.Instance.hideInfomationFlow();
        AudioController.Instance.PlayMusicByName(AudioTags.Click);
        if (pagername_self != null)
        {
            PopControl.Instance.ShowPager(pagername_self);
        }
        // With one callback, only it runs; with two or more, elements 0 and 1 run and any further
        // ones are ignored.
        if (callback_self != null && callback_self.Length == 1)
        {
            callback_self[0].Invoke(true);
        }else if (callback_self != null && callback_self.Length >0)
        {
            callback_self[0].Invoke(true);
            callback_self[1].Invoke(true);
        }
    }
}
