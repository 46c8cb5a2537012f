/*
 * Draws a seven-day sign-in board from GameData.sign_data and sends the sign request. InitSignBox
 * walks the children of sign_Box in step with sign_data.Data, labelling each day, choosing its
 * sprites and masking days already passed. It also stores the index and State of the entry whose
 * Day equals the current sign day in this_index and sign_status. SignClick passes that status to
 * DoSign, which on success advances the stored State, redraws the board and hides this pager. It
 * then opens RedPackView with type "5" and the amount, or GetRewardView with the item id, naming
 * SignView as the pager so those windows can show it again.
 */
using DG.Tweening;
using Newtonsoft.Json.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SignView : BasePop
{
    [Tooltip("签到盒子")]
    public GameObject sign_Box;

    [Tooltip("签到按钮")]
    public GameObject sign_Btn;

    [Tooltip("签到背景遮罩")]
    public Sprite[] sign_bg_arr;

    /// <summary>
    /// State of the current day's entry. A tap sends request type 0 when it is 0 and type 1 when it
    /// is 1; any other value makes a tap do nothing.
    /// </summary>
    private int sign_status;
    /// <summary>
    /// Index into sign_data.Data of the current day; it keeps its last value if no entry matches.
    /// </summary>
    private int this_index;
    /// <summary>
    /// Set while a sign request is pending, so SignClick ignores taps until the answer arrives.
    /// </summary>
    private bool ispost;
    private Action<bool>[] callback_self;

    public override void Init(Action<bool>[] callbackArr = null, object[] args = null, string pagername = null)
    {
        callback_self = callbackArr;
        InitSignBox();
        AdControl.Instance.showInfomationFlow();
    }

    private void InitSignBox()
    {
        int curSignDay = GameData.Instance.sign_data.Day;
        // Data is indexed by child position, so it must have at least as many entries as sign_Box
        // has children.
        for (int i = 0; i < sign_Box.transform.childCount; i++)
        {
            GameObject item = sign_Box.transform.GetChild(i).gameObject;
            GameObject sign_bg = item.transform.Find("SignBg").gameObject;
            GameObject sign_day = item.transform.Find("SignText").gameObject;
            GameObject sign_icon_text = item.transform.Find("SignDes").gameObject;
            GameObject sign_icon = item.transform.Find("SignIcon").gameObject;
            GameObject sign_bg_Mask = item.transform.Find("SignMask").gameObject;
            if (i == 0)
            {
                sign_day.GetComponent<Text>().text = "第一天";
            }
            else if (i == 1)
            {
                sign_day.GetComponent<Text>().text = "第二天";
            }
            else if (i == 2)
            {
                sign_day.GetComponent<Text>().text = "第三天";
            }
            else if (i == 3)
            {
                sign_day.GetComponent<Text>().text = "第四天";
            }
            else if (i == 4)
            {
                sign_day.GetComponent<Text>().text = "第五天";
            }
            else if (i == 5)
            {
                sign_day.GetComponent<Text>().text = "第六天";
            }
            else if (i == 6)
            {
                // The seventh item gets an empty label; indexes past 6 only log and still read
                // Data[i].
                sign_day.GetComponent<Text>().text = "";
            }
            else
            {
                Debug.Log("数据错误，超出数据之外");
            }
            if (sign_bg_Mask.activeSelf)
            {
                sign_bg_Mask.SetActive(false);
            }
            SignList curList = GameData.Instance.sign_data.Data[i];
            string sign_type = curList.Award_type;
            string sign_Icon_Text = curList.Award;
            Debug.Log(curList.State);
            // State must be integer text, or Int32.Parse throws.
            int state = Int32.Parse(curList.State);
            int day = curList.Day;
            Debug.Log("签到数据：" + i + curList.Award_type);
            // Index 6 uses the alternate background and mask (1) and an icon looked up with
            // "super" in front of the award type.
            if (i != 6)
            {
                sign_bg.GetComponent<Image>().sprite = SpriteControl.Instance.BgSign(0);
                sign_icon.GetComponent<Image>().sprite = SpriteControl.Instance.IconSign(sign_type);
            }
            else
            {
                sign_bg.GetComponent<Image>().sprite = SpriteControl.Instance.BgSign(1);
                sign_icon.GetComponent<Image>().sprite = SpriteControl.Instance.IconSign("super" + sign_type);
            }
            sign_icon_text.GetComponent<Text>().text = "X" + sign_Icon_Text;
            // Compared by the entry's Day, not its index. For example, with current day 3, entries
            // for days 1 and 2 are masked, day 3 becomes this_index, and later days stay unmasked.
            if (curSignDay > day)
            {
                sign_bg_Mask.SetActive(true);
                if (i != 6)
                {
                    sign_bg_Mask.GetComponent<Image>().sprite = SpriteControl.Instance.MaskSign(0);

                }
                else
                {
                    sign_bg_Mask.GetComponent<Image>().sprite = SpriteControl.Instance.MaskSign(1);
                }
            }
            else if (curSignDay == day)
            {
                this_index = i;
                sign_status = state;
                // State 0 leaves the day open. State 1 hides the sign button and masks the day,
                // and this code never shows the button again.
                if (state == 0)
                {
                    //未签到，可签到
                    sign_bg_Mask.SetActive(false);
                }
                else if (state == 1)
                {
                    //已签到
                    sign_Btn.SetActive(false);
                    sign_bg_Mask.SetActive(true);
                    if (i != 6)
                    {
                        sign_bg_Mask.GetComponent<Image>().sprite = SpriteControl.Instance.MaskSign(0);

                    }
                    else
                    {
                        sign_bg_Mask.GetComponent<Image>().sprite = SpriteControl.Instance.MaskSign(1);
                    }
                }
            }
            else
            {
                if (sign_bg_Mask.activeSelf)
                {
                    sign_bg_Mask.SetActive(false);
                }
            }
        }
    }

    public void CloseWin()
    {
        AdControl.Instance.hideInfomationFlow();
        AudioController.Instance.PlayMusicByName(AudioTags.Click);
        // Reports true to the caller before closing.
        if (callback_self != null && callback_self.Length > 0)
        {
            callback_self[0](true);
        }
        PopControl.Instance.CloseWindowByName(PopModel.SignView);
    }

    public void SignClick()
    {
        AudioController.Instance.PlayMusicByName(AudioTags.Click);
        if (ispost)
        {
            return;
        }
        switch (sign_status)
        {
            case 0:
                DoSign(0);
                break;
            case 1:
                DoSign(1);
                break;
        }
    }

    private void DoSign(int sign_type)
    {
        ispost = true;
        DynamicNetRequest.Instance.DoSgin(sign_type, (result, data) =>
        {
            ispost = false;
            if (result)
            {
                string reward_type = data["data"]["reward_type"].ToString();
                Debug.Log(data["data"]["reward"].ToString() + "---签到返回数据---" + data["data"]["reward_type"].ToString());
                // Only the local copy of State is advanced, e.g. 0 becomes 1. The redraw then sets
                // sign_status from it, so the next tap sends type 1.
                int curState = Int32.Parse(GameData.Instance.sign_data.Data[this_index].State);
                curState++;
                GameData.Instance.sign_data.Data[this_index].State = curState.ToString();
                InitSignBox();
                // Hiding rather than closing keeps SignView alive, so RedPackView or GetRewardView
                // can return to it through the pager name.
                PopControl.Instance.HidePager(PopModel.SignView);
                if (reward_type == Contants.AWARD_RED)
                {
                    // For red packets the reward field is an amount, sent as type "5" so
                    // RedPackView shows it without another server call.
                    float money = float.Parse(data["data"]["reward"].ToString());
                    PopControl.Instance.ShowWindowByName(PopModel.RedPackView, null, new object[] { "5", money }, PopModel.SignView);
                }
                else
                {
                    // Otherwise the reward field must be an integer item id.
                    int itemid = Int32.Parse(data["data"]["reward"].ToString());
                    object[] objs = { reward_type, itemid };
                    PopControl.Instance.ShowWindowByName(PopModel.GetRewardView, null, objs, PopModel.SignView);
                }
            }
        });
    }
}
