/*
 * Lazily created singleton that holds a Reward GameObject slot and the popup name keys.
 * createPanel in PopView registers each popup under these same fields, and callers look popups up
 * by them, so both sides stay in step.
 */
using UnityEngine;

public class PopModel
{
    private static PopModel _instance;
    public static PopModel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PopModel();
            }
            return _instance;
        }
    }

    private GameObject reward;
    public GameObject Reward { get => reward; set => reward = value; }

    #region 变量
    //获取套中物品奖励内容
    public static string RewardView = "RewardView";
    //签到
    public static string SignView = "SignView";

    public static string TaskView = "TaskView";
    //图鉴
    public static string ExhibitionView = "ExhibitionView";
    //转盘
    public static string TurntableView = "TurntableView";

    //提现
    public static string RMBView = "RMBView";

    //更多游戏
    public static string MoreGameView = "MoreGameView";


    //二级弹窗获得物品
    public static string GetRewardView = "GetRewardView";

    //广告处红包
    public static string RedPackView = "RedPackView";

    //展示领取金额
    public static string GetRedView = "GetRedView";

    /// <summary>
    /// String codes that the shown code never reads; after "8" they continue with "11" and "12".
    /// </summary>
    public const string RED_AD = "1";
    public const string RED_FREE = "2";
    public const string REN_NEW = "3";
    public const string RED_ONLINE = "4";
    public const string RED_SIGN = "5";
    public const string RED_Task = "6";
    public const string RED_TURN = "7";
    public const string RED_RAIN = "8";
    public const string RED_HANDBOOK = "11";
    public const string RED_FIVE = "12";



    #endregion



}
