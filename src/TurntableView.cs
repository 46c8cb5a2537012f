/*
 * Runs the lucky-wheel pop-up. Init labels each slot from the cached turntable list and sets the
 * idle sprites. TurnClick asks the server for a draw, spins to the returned prize, then opens a
 * red-packet or reward window. isTurn blocks a second draw while a request or spin is under way.
 * SetTurnSprite switches the pointer, tip and button images between idle (0) and turning (1).
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lucky wheel window. Each child of item_box is one prize slot, matched by index to
/// turntable_data.Data; a draw turns the wheel to the prize the server picked, then hides this page
/// and opens the prize's window, which shows it again when it closes.
/// </summary>
public class TurntableView : BasePop
{
    [Tooltip("转盘")]
    public GameObject turn_table;
    [Tooltip("转盘奖品盒子")]
    public GameObject item_box;
    [Tooltip("转盘指针")]
    public Image pointer_img;
    [Tooltip("转盘状态提示")]
    public Image tips_img;
    [Tooltip("抽奖按钮")]
    public Image turn_btn;

    private Action<bool>[] callback_self;
    private bool isTurn;

    public override void Init(Action<bool>[] callbackArr = null, object[] args = null, string pagername = null)
    {
        callback_self = callbackArr;
        SetTurnSprite(0);
        List<TurnTableList> list = GameData.Instance.turntable_data.Data;
        // The loop runs over the children, not the list, so the list needs at least childCount
        // entries; child i takes entry i's icon and amount.
        for (int i = 0; i < item_box.transform.childCount; i++)
        {
            GameObject item = item_box.transform.GetChild(i).gameObject;
            item.transform.Find("Icon").GetComponent<Image>().sprite = SpriteControl.Instance.IconGet(list[i].Type);
            item.transform.Find("Text").GetComponent<Text>().text = "X" + list[i].Num;
        }
        AdControl.Instance.showInfomationFlow();
    }

    //抽奖
    public void TurnClick()
    {
        AudioController.Instance.PlayMusicByName(AudioTags.Click);
        if (isTurn)
        {
            return;
        }
        // Set before the request goes out, so repeated taps are ignored until the reply fails or
        // the spin completes.
        isTurn = true;
        SetTurnSprite(1);
        DynamicNetRequest.Instance.GetRotaryTable((result, data) =>
        {
            if (!result)
            {
                isTurn = false;
                SetTurnSprite(0);
                MainUiControl.Instance.ShowTip(data["msg"].ToString());
                return;
            }
            List<TurnTableList> list = GameData.Instance.turntable_data.Data;
            int id = (int)data["data"]["id"];
            int index = list.FindIndex(item => item.Id == id);
            TurnTableList prize = list[index];
            // Five whole turns, then the prize's slot stops under the pointer.
            turn_table.transform.rotation = Quaternion.Euler(0, 0, 0);
            // With 8 entries and index 3, the end angle is -(1800 + 45*3) = -1935 degrees over 4
            // seconds. FastBeyond360 turns that whole amount rather than the shortest way, and the
            // rotation reset above makes the spin start from 0.
            turn_table.transform.DOLocalRotate(new Vector3(0, 0, -(360 * 5 + 360f / list.Count * index)), 4, RotateMode.FastBeyond360).SetEase(Ease.OutQuart).OnComplete(() =>
            {
                isTurn = false;
                SetTurnSprite(0);
                PopControl.Instance.HidePager(PopModel.TurntableView);
                if (prize.Type == Contants.AWARD_RED)
                {
                    PopControl.Instance.ShowWindowByName(PopModel.RedPackView, null, new object[] { "7", prize.Num }, PopModel.TurntableView);
                }
                else
                {
                    PopControl.Instance.ShowWindowByName(PopModel.GetRewardView, null, new object[] { Contants.AWARD_RING, prize.Num }, PopModel.TurntableView);
                }
            });
        });
    }

    private void SetTurnSprite(int key)
    {
        pointer_img.sprite = SpriteControl.Instance.PointerTurn(key);
        tips_img.sprite = SpriteControl.Instance.TipsTurn(key);
        turn_btn.sprite = SpriteControl.Instance.BtnTurn(key);
    }

    public void CloseWin()
    {
        AdControl.Instance.hideInfomationFlow();
        AudioController.Instance.PlayMusicByName(AudioTags.Click);
        // Init's callback array is optional, so the first entry runs only when one was given; it
        // runs before the window closes.
        if (callback_self != null && callback_self.Length > 0)
        {
            callback_self[0](true);
        }
        PopControl.Instance.CloseWindowByName(PopModel.TurntableView);
    }
}
