/*
 * At Start, initializes the popup, main and money views in that order, then sets up the guide
 * view. When NewUser is 0, RedPackView opens with "3" first, and the guide is activated and
 * initialized with true only from that window's callback, whatever result it passes. Otherwise the
 * guide object is deactivated and initialized with false.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class UIManagerControl : MonoBehaviour
{

    //窗体控制视图
    public GameObject popView_Obj;//窗体管理、窗体类型枚举

    //金币
    public GameObject moneyUiView_Obj;

    //主窗体
    public GameObject mainUiView_Obj;

    //引导界面
    public GameObject guideView_Obj;

    private PopView popView;

    private MoneyUiView moneyUiView;

    private MainUiView mainUiView;

    private GuideView guideView;

    // Use this for initialization
    void Start()
    {
        popView = popView_Obj.GetComponent<PopView>();
        popView.Init();

        mainUiView = mainUiView_Obj.GetComponent<MainUiView>();
        mainUiView.Init();

        moneyUiView = moneyUiView_Obj.GetComponent<MoneyUiView>();
        moneyUiView.Init();

        //RedPackView
        if (GameData.Instance.user_data.Data.NewUser == 0)
        {
            PopControl.Instance.ShowWindowByName(PopModel.RedPackView, new Action<bool>[]
            {
                (result)=>
                {
                     guideView_Obj.SetActive(true);
                    guideView = guideView_Obj.GetComponent<GuideView>();
                    guideView.Init(true);
                }
            },
            new object[] { "3" });
        }
        else
        {    guideView_Obj.SetActive(false);
            guideView = guideView_Obj.GetComponent<GuideView>();
            guideView.Init(false);//非第一次进去游戏
        }
    }
}
