/*
 * Owns every popup GameObject under the Viewer cover. Init wires the singletons and registers this
 * view with PopControl, then InitPop hides each inspector object and createPanel maps each
 * PopModel name to its object in childMap. ShowWindowByName adds a popup to openMap, shows Viewer,
 * scales the popup up from 0.1 (except GetRewardView), moves it last among its siblings so it
 * draws on top, and calls its BasePop.Init. CloseWindowByName hides it, moves it first, and hides
 * Viewer once openMap is empty. ShowPager and HidePager only toggle a popup's activity, leaving
 * openMap and Viewer alone, and for TurntableView they also show or hide the information-flow ad.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PopView : MonoBehaviour
{
    //弹窗盖板
    [Tooltip("弹窗的父物体")]  public GameObject Viewer;
    //领取物品弹窗
    [Tooltip("套中奖励弹窗")] public GameObject RewardView;
    //签到弹窗
    [Tooltip("签到弹窗")] public GameObject SignView;
    //任务弹窗
    [Tooltip("任务弹窗")] public GameObject TaskView;
    //图鉴弹窗
    [Tooltip("图鉴弹窗")] public GameObject ExhibitionView;
    //转盘弹窗
    [Tooltip("幸运转盘弹窗")] public GameObject TurntableView;
    //提现弹窗
    [Tooltip("提现弹窗")] public GameObject RMBView;
    //赚红包弹窗
    [Tooltip("获得红包弹窗")] public GameObject RedPackView;
    //展示红包领取金额弹窗
    [Tooltip("展示红包金额弹窗")] public GameObject GetRedView;
    //获取物品列表
    [Tooltip("二级弹窗--获得物品")]public GameObject GetRewardView;

    //更多游戏弹窗
    [Tooltip("更多游戏")] public GameObject MoreGameView;

    private PopControl popControl;
    private PopModel popModel;

    //打开的弹窗列表
    private List<GameObject> openMap = new List<GameObject>();
    //可用弹窗列表
    private Dictionary<string, GameObject> childMap = new Dictionary<string, GameObject>();


    //弹窗管理对象初始化
    public void Init()
    {
        // PopControl receives this view here, before any popup call can reach it.
        popControl = PopControl.Instance;
        popModel = PopModel.Instance;
        popControl.Init(this);
        InitPop();
    }

    //获取每一个预制
    public void InitPop()
    {
        // The cover goes through createWindow too, so it starts hidden, but it is not put in
        // childMap.
        Viewer = createWindow(Viewer);
        RewardView = createWindow(RewardView);
        SignView = createWindow(SignView);
        TaskView = createWindow(TaskView);
        ExhibitionView = createWindow(ExhibitionView);
        TurntableView = createWindow(TurntableView);
        RMBView = createWindow(RMBView);
        GetRewardView = createWindow(GetRewardView);
        RedPackView = createWindow(RedPackView);
        GetRedView = createWindow(GetRedView);

        MoreGameView = createWindow(MoreGameView);

        createPanel();
    }

    //根据名字显示指定弹窗
    public void ShowWindowByName(string name,System.Action<bool>[] callbackArr=null, object[] args = null, string pagername = null)
    {
        // The Dictionary indexer throws KeyNotFoundException for a name createPanel did not
        // register. The null check below only handles a key mapped to null.
        GameObject pager = childMap[name];

        if (pager == null)
        {
            Debug.Log("程序错误");
            return;
        }
        Debug.Log(name + "-----打开的弹窗");
        //是否包含该弹窗
        if (openMap.IndexOf(pager) != -1)
        {
            pager.GetComponent<BasePop>().Init(callbackArr, args, pagername);
            return;
        }
        //覆盖弹窗管理（最底层全显示完，层级会错乱）
        openMap.Add(pager);
        //显示显示弹窗
        Viewer.SetActive(true);
        if (name != PopModel.GetRewardView)
        {
            // DOTween grows the popup from 0.1 to full scale over 0.3 seconds. GetRewardView
            // appears at whatever scale it already has.
            pager.transform.localScale = new Vector3(0.1f,0.1f,0.1f);
            pager.SetActive(true);
            pager.transform.DOScale(new Vector3(1,1,1),0.3f);
        }
        else
        {
            pager.SetActive(true);
        }
        

        // In a UI hierarchy the last sibling draws on top, so the newest popup covers the older
        // ones.
        pager.transform.SetAsLastSibling();

        // Init runs after the popup is active, so its own setup happens while it is shown.
        pager.GetComponent<BasePop>().Init(callbackArr, args, pagername);
    }

    //根据名字关闭指定弹窗
    public void CloseWindowByName(string name)
    {
        GameObject pager = childMap[name];
        if (pager == null)
        {
            Debug.Log("程序错误");
            return;
        }
        pager.SetActive(false);
        pager.transform.SetAsFirstSibling();
        openMap.Remove(pager);
        // The cover is hidden only when the last open popup closes.
        if (openMap.Count == 0)
        {
            Viewer.SetActive(false);
        }
    }

    /// <summary>
    /// 显示弹窗下二级页面
    /// </summary>
    /// <param name="name">二级页面名</param>
    public void ShowPager(string name) {
        GameObject pager = childMap[name];

        if (name == PopModel.TurntableView) {
            AdControl.Instance.showInfomationFlow();
        }
        pager.SetActive(true);
    }

    /// <summary>
    /// 隐藏弹窗下二级页面
    /// </summary>
    /// <param name="name"></param>
    public void HidePager(string name) {

        if (name == PopModel.TurntableView)
        {
            AdControl.Instance.hideInfomationFlow();
        }

        GameObject pager = childMap[name];
        pager.SetActive(false);
    }



    //初始时关闭弹窗列表
    GameObject createWindow(GameObject obj)
    {
        // Every inspector reference must be assigned. The same object is returned, so only its
        // active state changes.
        obj.SetActive(false);
        return obj;
    }

    //创建弹窗列表记录
    void createPanel()
    {
        childMap[PopModel.RewardView] = RewardView;
        childMap[PopModel.SignView] = SignView;
        childMap[PopModel.TaskView] = TaskView;
        childMap[PopModel.ExhibitionView] = ExhibitionView;
        childMap[PopModel.TurntableView] = TurntableView;
        childMap[PopModel.RMBView] = RMBView;
        childMap[PopModel.GetRewardView] = GetRewardView;
        childMap[PopModel.RedPackView] = RedPackView;
        childMap[PopModel.GetRedView] = GetRedView;
        childMap[PopModel.MoreGameView] = MoreGameView;
}
       
}
