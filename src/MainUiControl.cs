/*
 * Lazily created plain-class singleton that forwards main-screen requests to a MainUiView and
 * opens popup windows through PopControl.Instance. Init must be given the view before any
 * forwarding method runs, because those methods use mainUiView without a null check. ShowTip
 * borrows a tip object from a pool, moves it up while fading it in, then returns it to the same
 * pool. UpadateUnlockCount counts the goods the player owns, leaving out 宝箱 and 红包, and writes
 * that count into the user's Win_count.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class MainUiControl
{
    private static MainUiControl _instance;

    public static MainUiControl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MainUiControl();
            }
            return _instance;
        }
    }

    private MainUiView mainUiView;

    /// <summary>
    /// Stores the view that StartGame, ReturnGame, ShowTip and the other forwarding methods use.
    /// </summary>
    public void Init(MainUiView value)
    {
        mainUiView = value;
    }

    //开始界面开始游戏业务逻辑接口
    public void StartGame()
    {
        mainUiView.StartGame();
    }

    //开始界面继续游戏业务逻辑接口
    public void ReturnGame()
    {
        mainUiView.ReturnGame();
    }

    //显示或隐藏移动按钮
    public void ShowOrHideMoveBtn()
    {
        mainUiView.ShowOrHideMoveBtn();
    }

    //显示或隐藏引导标志
    public void ShowOrHideSphereGuide(bool type)
    {
        mainUiView.ShowOrHideSphereGuide(type);
    }

    //提示更新
    public void ShowTip(string value)
    {
        Debug.Log("执行好多遍啊");
        // The item is taken under the key "tip", and Put at the end of the sequence uses the same
        // key, so the object goes back to the pool it came from.
        GameObject item = ObjectPoolController.Get("tip", mainUiView.tip_item, mainUiView.tip_item_box);
        // The start state is reset on every call, so a reused tip does not keep the raised
        // position and full alpha left by its previous run.
        item.transform.localPosition = new Vector3(0, 50, 0);
        item.transform.GetComponent<CanvasGroup>().alpha = 0.01f;
        item.transform.Find("TipText").GetComponent<Text>().text = value;

        // Timeline: the move runs from 0 to 1.0 s and takes y from 50 to 130, because the target
        // is computed from the y of 50 set above. The fade is inserted at 0.01 s and brings alpha
        // from 0.01 to 1 by 0.61 s. The appended callback runs after the move ends and pools the
        // item.
        DOTween.Sequence()
            .InsertCallback(0f, () =>
            {

            })
            .Append(item.transform.DOLocalMove(new Vector3(0, item.transform.localPosition.y + 80, 0), 1.0f))
            .Insert(
                0.01f, DOTween.To(() => item.transform.GetComponent<CanvasGroup>().alpha, x => item.transform.GetComponent<CanvasGroup>().alpha = x, 1.0f, 0.6f)
                   )
  .AppendCallback(() =>
  {
      ObjectPoolController.Put(item, "tip");
  });
    }

    //更新提现角标
    public void UpdateTixianTip()
    {
        mainUiView.UpdateTiXianTip();
    }

    //打开签到页面
    public void OpenWinSign()
    {
        PopControl.Instance.ShowWindowByName(PopModel.SignView);
    }

    //打开任务页面
    public void OpenWinTask()
    {
        PopControl.Instance.ShowWindowByName(PopModel.TaskView);
    }

    //打开展览馆界面
    public void OpenWinExhibition()
    {
        PopControl.Instance.ShowWindowByName(PopModel.ExhibitionView);
    }

    //打开转盘界面
    public void OpenWinTurnTable()
    {
        Debug.Log("打开幸运转盘");
        PopControl.Instance.ShowWindowByName(PopModel.TurntableView);
    }

    //打开每日红包
    public void OpenWinOnlineRed()
    {
        Debug.Log("打开每日红包");
        // The callback runs the reset only when the window reports true. It sets Online_count to 0
        // and Online_time to 600, then restarts the countdown through MoneyUiControl. "4" is the
        // argument passed to the window.
        PopControl.Instance.ShowWindowByName(PopModel.RedPackView, new System.Action<bool>[]
           {
                (result)=>
                {
                    if(result)
                    {
                        GameData.Instance.online_data.Data.Online_count =0;
                        GameData.Instance.online_data.Data.Online_time = 600;
                        MoneyUiControl.Instance.OnlineTimeDown();
                    }
                }
           },
            new object[] { "4" });
    }

    //打开提现页面
    public void OpenWinTixian()
    {
        Debug.Log("打开提现界面");
        PopControl.Instance.ShowWindowByName(PopModel.RMBView);
    }

    //判断是否解锁所有物体
    public int UpadateUnlockCount()
    {
        int unlock_count = 0;
        //判断是否解 并将解锁数量更新
        foreach (var data in GameData.Instance.goods_data.Data)
        {
            // Only entries with a nonzero Count count here. For example, goods with counts 3, 0
            // and 1, plus a 宝箱 with 2, give 2.
            if (data.Count != 0 && data.Name != "宝箱" && data.Name != "红包")
            {
                unlock_count++;
            }
        }
        // The count is stored in user data as well as returned, so callers change Win_count even
        // when they only read the result.
        GameData.Instance.user_data.Data.Win_count = unlock_count;
        return unlock_count;
    }
}
