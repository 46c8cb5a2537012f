/*
 * Withdrawal popup that builds the selectable amounts from the balance data, lets the player pick
 * one of six slots, and shows the unlock and sign-in conditions for that amount. Init rebuilds the
 * labels, shows the balance and selects slot 0, which sets prom_str. TiXianClick then checks the
 * amount, bind state, selection, balance and prom_str before sending the withdrawal. SignClick
 * waits for a rewarded ad, and its server callback raises the sign count for the chosen slot. The
 * log sub-window fills pooled rows from the server's log JSON.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class RMBView : BasePop
{
    [Tooltip("提现帮助")] public GameObject winHelp;
    [Tooltip("提现记录")] public GameObject winLog;
    [Tooltip("绑定微信")] public GameObject winBindWX;

    [Tooltip("关闭按钮")] public Button close_btn;
    [Tooltip("金额盒子")] public GameObject content;
    [Tooltip("提现签到盒子")] public GameObject sign_content;
    [Tooltip("提现通关盒子")] public GameObject level_content;
    [Tooltip("当前金额")] public Text money_lab;

    [Tooltip("提现过关条件描述")] public Text tj_level_lab;
    [Tooltip("提现签到条件")] public Text tj_sign_lab;

    [Tooltip("提现过关进度条")] public Slider tj_level_prog;
    [Tooltip("提现签到进度条")] public Slider tj_sign_prog;
    [Tooltip("提现过关进度显示")] public Text tj_level_prog_lab;
    [Tooltip("提现签到进度显示")] public Text tj_sign_prog_lab;
    [Tooltip("提现过关按钮")] public Button tj_level_btn;
    [Tooltip("提现签到按钮")] public Button tj_sign_btn;

    private Action<bool>[] callback_self;
    private float special_first;
    /// <summary>
    /// Unclaimed special amounts come first, then the regular ones. Index i belongs to the i-th
    /// child of content.
    /// </summary>
    private List<float> tixian_arr = new List<float>();
    /// <summary>
    /// Stays -1 until a slot is chosen; Init always chooses slot 0.
    /// </summary>
    private int choose_index = -1;

    /// <summary>
    /// Null means the conditions are met. InitLevelBox writes it first, and InitSignBox overwrites
    /// it only when the level condition is met, so it holds the first unmet condition.
    /// </summary>
    private string prom_str = "";//提现条件提示信息（通关/签到）

    public override void Init(Action<bool>[] callbackArr = null, object[] args = null, string pagername = null)
    {
        callback_self = callbackArr;
        InitLableBox();
        UpdataMoneyLable();
        ChooseClick1();

        //展示广告
        AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25617);
        AdControl.Instance.showScreenInsertion();
    }

    void UpdataMoneyLable() {
        // Goes through decimal to round to two places away from zero; a balance of 12.345 shows as
        // 12.35元.
        decimal money = System.Math.Round(System.Convert.ToDecimal(GameData.Instance.redbalance_data.Data.Money),2,MidpointRounding.AwayFromZero);
        money_lab.text = money + "元";
    }


    //金额列表修改
    void InitLableBox()
    {
        tixian_arr.Clear();
        List<float> withdrawal_arr = GameData.Instance.redbalance_data.Data.Withdrawal_amount;
        List<float> special_arr = GameData.Instance.redbalance_data.Data.Special_arr;
        List<int> special_status = GameData.Instance.redbalance_data.Data.Special_status;

        // Example: special_arr [0.3, 0.5], special_status [1, 0] and withdrawal amounts [10, 20]
        // give tixian_arr [0.5, 10, 20]. A successful withdrawal sets status to 1, which drops
        // that amount the next time.
        for (int i = 0; i < special_status.Count; i++)
        {
            if (special_status[i] == 0) {
                tixian_arr.Add(special_arr[i]);
            }
        }

        for (int i = 0; i < withdrawal_arr.Count; i++)
        {
            tixian_arr.Add(withdrawal_arr[i]);
        }

        if (tixian_arr.Count > 0)
        {
            special_first = tixian_arr[0];
        }

        // tixian_arr needs at least as many entries as content has children, because it is read by
        // child index.
        for (int i = 0; i < content.transform.childCount; i++)
        {
            GameObject parent = content.transform.GetChild(i).gameObject;

            GameObject lab = parent.transform.Find("Text").gameObject;
            GameObject iconnew = parent.transform.Find("New").gameObject;

            float data = tixian_arr[i];

            // The "New" marker is only ever hidden here, never re-shown. It stays visible only
            // while the amount is found in special_arr by exact float equality.
            if (iconnew.activeSelf)
            {
                if (special_arr.IndexOf(data) != -1)
                {
                    iconnew.SetActive(true);
                }
                else
                {
                    iconnew.SetActive(false);
                }
            }

            lab.GetComponent<Text>().text = data + "元";
        }
    }

    //选择金额
    public void ChooseClick1()
    {
        // Six fixed handlers for the button bindings, mapping to slots 0-5.
        ChooseClick(0);
    }
    public void ChooseClick2()
    {
        ChooseClick(1);
    }
    public void ChooseClick3()
    {
        ChooseClick(2);
    }
    public void ChooseClick4()
    {
        ChooseClick(3);
    }
    public void ChooseClick5()
    {
        ChooseClick(4);
    }
    public void ChooseClick6()
    {
        ChooseClick(5);
    }
    void ChooseClick(int index)
    {
        AudioController.Instance.PlayMusicByName(AudioTags.Click, 1f);
        choose_index = index;

        // The chosen slot gets its highlight and white text; the others lose the highlight and use
        // the second color.
        for (int i = 0; i < content.transform.childCount; i++)
        {
            GameObject parent = content.transform.GetChild(i).gameObject;

            GameObject lab = parent.transform.Find("Text").gameObject;
            GameObject show = parent.transform.Find("Light").gameObject;

            if (index == i)
            {
                show.SetActive(true);
                Color col = new Color();
                ColorUtility.TryParseHtmlString("#FFFFFF", out col);
                lab.GetComponent<Text>().color = col;
            }
            else
            {
                show.SetActive(false);
                Color col = new Color();
                ColorUtility.TryParseHtmlString("#FD602A", out col);
                lab.GetComponent<Text>().color = col;
            }
        }

        // Both condition boxes start hidden. Amounts of 100 or more show neither box and leave
        // prom_str as it was.
        sign_content.SetActive(false);
        level_content.SetActive(false);

        float money = tixian_arr[choose_index];

        Debug.Log("money: "+money+ "   special: " + special_first+ (money == special_first)+ (money != 0.3f && money != 0.5f && money != 0.8f && money != 1f));
        if (money < 100)
        {
            // tixian_config is keyed by the float amount, and the key must exist. The sign box is
            // shown only once the unlock condition is met.
            tixianStruct condition = GameData.Instance.tixian_config[money];
            bool tongguan = InitLevelBox(condition.count);

            if (tongguan)
            {
                InitSignBox(condition.sign_day);
            }
        }
    }

    //签到提现框初始化(返回是否完成)
    private bool InitSignBox(int target_day)
    {
        sign_content.SetActive(true);
        tj_sign_lab.text = "签到" + target_day + "次可提现";
        // tixiansign_data.Data is indexed by slot, in line with tixian_arr. With Day 2 and a
        // target of 5, this shows "2/5" and the slider is 0.4.
        tj_sign_prog_lab.text = GameData.Instance.tixiansign_data.Data[choose_index].Day + "/" + target_day;
        tj_sign_prog.value = (float)GameData.Instance.tixiansign_data.Data[choose_index].Day / target_day;

        // The button is enabled only while Status is 0; SignCallBack increments Status after a
        // successful sign.
        tj_sign_btn.interactable = GameData.Instance.tixiansign_data.Data[choose_index].Status == 0 ? true : false;

        if (GameData.Instance.tixiansign_data.Data[choose_index].Day < target_day)
        {
            prom_str= "连续签到" + target_day + "天可提现";
        }
        else {
            prom_str = null; 
        }

        return GameData.Instance.tixiansign_data.Data[choose_index].Day >= target_day ? true : false;
    }

    //通关提现框初始化(返回是否完成)
    private bool InitLevelBox(int target_lv)
    {

        // With 3 unlocked items and a target of 10, this shows "3/10", the slider is 0.3, and
        // prom_str holds the unlock message.
        int num = MainUiControl.Instance.UpadateUnlockCount();
        level_content.SetActive(true);
        tj_level_lab.text = "累计解锁" + target_lv + "个物品可提现";
        tj_level_prog_lab.text = num + "/" + target_lv;
        tj_level_prog.value = (float)num / target_lv;

        if (num < target_lv)
        {
            prom_str = "累计解锁" + target_lv + "个物品可提现";
        }
        else {
            prom_str = null; 
        }

        return num >= target_lv ? true : false;

    }

    #region 提现记录
    public void TiXianLogClick()
    {

        // Hides this popup through HidePager, which changes only its active state and leaves the
        // popup in PopView's open list.
        PopControl.Instance.HidePager(PopModel.RMBView);
    }

    public void initLogList(string data)
    {
        // Parse throws on malformed JSON before GameData is changed; the parsed object is only
        // logged.
        JObject paserData = JObject.Parse(data);
        Debug.Log("微信提现记录：" + paserData);

        GameData.Instance.txlog_data = JsonConvert.DeserializeObject<TXLogData>(data);

        List<TXLogList> list = GameData.Instance.txlog_data.Data;
        int childCount = list.Count > logBox.transform.childCount ? list.Count : logBox.transform.childCount;
        Debug.Log("提现记录：" + list.Count + "," + childCount);

        bool isNone = true;
        // Rows are the existing children of logBox. With 3 records and 5 rows, rows 0-2 are filled
        // and rows 3-4 hidden; records beyond the row count are not shown.
        for (int i = 0; i < logBox.transform.childCount; i++)
        {
            GameObject item = logBox.transform.GetChild(i).gameObject;
            if (i < list.Count)
            {
                Dictionary<string, string> curData = new Dictionary<string, string>();
                curData["money"] = list[i].Money;
                curData["addtime"] = list[i].Addtime;
                curData["status"] = list[i].Status.ToString();
                isNone = false;
                item.SetActive(true);
                item.GetComponent<TXLogItem>().init(curData);
            }
            else
            {
                item.SetActive(false);
            }
        }
        // The empty-state node shows only when no row was filled.
        none.SetActive(isNone);
    }



    [Tooltip("提现记录Item")] public GameObject logItem;
    [Tooltip("提现记录ItemBox")] public GameObject logBox;
    [Tooltip("暂无提现记录")] public GameObject none;

    #endregion



    /// <summary>
    /// 看完广告签到
    /// </summary>
    public void SignClick()
    {
        if (choose_index == -1)
        {
            Debug.Log("请选择提现金额");
            return;
        }

        // The amount and its slot are captured before the ad starts, so the sign request and its
        // result use the amount selected at that moment.
        int index = choose_index;
        float tixian_money = tixian_arr[choose_index];
        // Only an ad that finishes triggers the sign request.
        AdControl.Instance.playRewardedVideoAd(1, (bool isOver, int adid) =>
        {
            if (isOver)
            {
                SignCallBack(index, tixian_money);
            }
        });
    }

    void SignCallBack(int index, float money)
    {
        DynamicNetRequest.Instance.WithdrawalSignNew(money, (bool result, JObject data) =>
        {
            if (result)
            {
                // The server's day count replaces the local one of the signed slot. Incrementing
                // Status disables its sign button, and ChooseClick redraws both boxes.
                GameData.Instance.tixiansign_data.Data[index].Day = int.Parse(data["data"]["day"].ToString());
                GameData.Instance.tixiansign_data.Data[index].Status += 1;
                // Redraws with the current choose_index, which may be a different slot than index
                // if the player switched slots during the ad.
                ChooseClick(choose_index);
            }
        });
    }



    /// <summary>
    /// 点击提现按钮
    /// </summary>
    public void TiXianClick()
    {
        AudioController.Instance.PlayMusicByName(AudioTags.Click, 1f);

        #region 服务器请求
        // Amounts of 100 or more are refused with the same tip as a low balance.
        if (tixian_arr[choose_index] >= 100)
        {
            Debug.Log("余额不足");
            MainUiControl.Instance.ShowTip("余额不足");
            return;
        }

        // An unbound player gets the bind window instead of a request.
        if (!GameData.Instance.isBind)
        {
            winBindWX.SetActive(true);
            return;
        }

        if (choose_index == -1)
        {
            Debug.Log("请选择提现金额");
            MainUiControl.Instance.ShowTip("请选择提现金额");
            return;
        }

        if (GameData.Instance.redbalance_data.Data.Money < tixian_arr[choose_index])
        {
            Debug.Log("余额不足");
            MainUiControl.Instance.ShowTip("余额不足");
            return;
        }

        // Shows the unmet-condition message left by the last ChooseClick.
        if (prom_str != null)
        {
            Debug.Log("请完成任务再来");
            MainUiControl.Instance.ShowTip(prom_str);
            return;
        }

        float tixian_money = tixian_arr[choose_index];
        DynamicNetRequest.Instance.withdrawalForWx(tixian_money, (bool isOver, string data) =>
        {

            Debug.Log("进入提现回调："+isOver);
            if (isOver)
            {
                // The balance is rounded to two places before the local subtraction; for example
                // 5.004 becomes 5.00, and after withdrawing 0.3 it is 4.7. The server's reply data
                // is not read.
                GameData.Instance.redbalance_data.Data.Money = (float)System.Math.Round(System.Convert.ToDecimal(GameData.Instance.redbalance_data.Data.Money), 2, MidpointRounding.AwayFromZero);

                GameData.Instance.redbalance_data.Data.Money -= tixian_money;

                // IndexOf finds the first special amount equal to the withdrawn one. Marking it 1
                // makes InitLableBox drop it.
                int index = GameData.Instance.redbalance_data.Data.Special_arr.IndexOf(tixian_money);
                if (index >= 0)
                {
                    GameData.Instance.redbalance_data.Data.Special_status[index] = 1;
                }
                // The labels are rebuilt first, because ChooseClick1 reads the new tixian_arr and
                // recomputes prom_str before the balance labels are refreshed.
                InitLableBox();
                ChooseClick1();
                UpdataMoneyLable();
                MoneyUiControl.Instance.UpdateUIShow();
                MainUiControl.Instance.ShowTip("提现申请已提交");
            }
            else
            {
                MainUiControl.Instance.ShowTip("提现失败");
            }
        });
        #endregion
    }

    //关闭窗口
    public void CloseWin()
    {
        AudioController.Instance.PlayMusicByName(AudioTags.Click, 1f);
        PopControl.Instance.CloseWindowByName(PopModel.RMBView);
    }
    public void openWinHelp()
    {
        AudioController.Instance.PlayMusicByName(AudioTags.Click, 1f);
        winHelp.SetActive(true);
    }
    public void CloseWinHelp()
    {
        AudioController.Instance.PlayMusicByName(AudioTags.Click, 1f);
        winHelp.SetActive(false);
    }
    public void openWinLog()
    {
        AudioController.Instance.PlayMusicByName(AudioTags.Click, 1f);
        winLog.SetActive(true);
        // Fetches the log from the server on every open. On failure, the rows from the previous
        // fill stay on screen.
        initTxLogView();
    }
    public void CloseWinLog()
    {
        AudioController.Instance.PlayMusicByName(AudioTags.Click, 1f);
        winLog.SetActive(false);
    }

    public void initTxLogView()
    {
        DynamicNetRequest.Instance.getWxWithdrawalLog((bool isOver, string data) =>
        {
            if (isOver)
            {
                initLogList(data);
            }
        });
    }
}
