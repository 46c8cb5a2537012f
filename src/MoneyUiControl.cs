/*
 * Holds coin, ring and online-timer logic for the money view as a lazily created singleton that is
 * not a MonoBehaviour. Init stores the MoneyUiView, and every method that touches moneyUiView
 * needs it. Coin gains update the local money balance at once, at 10000 coins per unit, and are
 * reported through DynamicNetRequest.CoinExchangeRed. Two counters track how much has been sent,
 * so amounts from failed requests ride along with later ones. Ring changes are applied only after
 * the server confirms. OnlineTimeDown runs a once-per-second countdown on a DOTween timer and
 * saves it to PlayerPrefs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MoneyUiControl 
{
    private static MoneyUiControl _instance;
    public bool isAddRing = true;
    private MoneyUiView moneyUiView;
 
    /// <summary>
    /// local_coin totals every coin passed to AddCoin; net_coin totals what is counted as sent, so
    /// local_coin minus net_coin is the amount not yet delivered.
    /// </summary>
    private int local_coin;//本地金币数量
    private int net_coin;//网络金币数量
    public static MoneyUiControl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MoneyUiControl();
            }
            return _instance;
        }
    }
    public void Init(MoneyUiView value)
    {
        moneyUiView = value;
        // Both counters start at zero, so the first AddCoin takes the no-gap branch.
        net_coin = 0;
        local_coin = 0;
    }
     
    /// <summary>
    /// 添加金币
    /// </summary>
    /// <param name="count"></param>
    public void AddCoin(int count)
    {
        // Gap is zero here. A gap counts as sent (net_coin) when its request goes out and is put
        // back if refused, so a call made before the previous reply does not send it again.
        if (local_coin == net_coin)
        {
            // Money is credited before the reply; for example, 500 coins adds 0.05.
            float money = count / 10000f;
            GameData.Instance.redbalance_data.Data.Money += money;

            DynamicNetRequest.Instance.CoinExchangeRed(count, (result =>
             {
                 if (result)
                 {
                     local_coin += count;
                     net_coin += count;
                 }
                 else
                 {
                     local_coin += count;//保存好这个值之后，后续要将这个总值取出来，一并进行提交。
                 }
             }));
        }
        else
        {
            float money = count / 10000f;
            GameData.Instance.redbalance_data.Data.Money += money;


            // The outstanding gap is sent together with count. For example, local 300, net 0 and
            // count 200 send 500 and set net to 300 first. Success leaves local 500 and net 500;
            // failure leaves local 500 and net 0.
            if (local_coin - net_coin <= 10000)//具体去看文档中的说明
            {
                int gap = local_coin - net_coin;
                net_coin = local_coin;
                DynamicNetRequest.Instance.CoinExchangeRed(count + gap, (result => {
                    if (result)
                    {
                        local_coin += count;
                        net_coin += count;
                    }
                    else
                    {
                        local_coin += count;//保存好这个值之后，后续要将这个总值取出来，一并进行提交。
                        net_coin -= gap;
                    }
                }));
            }
            else//大于10000　拆成两段进行发送
            {
                // Only a fixed 10000 is sent here, with net_coin advanced by that much up front
                // and restored on failure; count is added to local_coin in either case, so it
                // stays in the gap for later calls.
                net_coin += 10000;
                DynamicNetRequest.Instance.CoinExchangeRed(10000, (result => {
                    if (result)
                    {
                        local_coin += count;
                    }
                    else
                    {
                        local_coin += count;//保存好这个值之后，后续要将这个总值取出来，一并进行提交。
                        net_coin -= 10000;
                    }
                }));
            }
        }

        // The view refreshes at once, without waiting for the request's reply.
        moneyUiView.UpdateUIShow();


    }
    /// <summary>
    /// 添加套圈数量
    /// </summary>
    /// <param name="count"></param>
    public void AddRing(int count)
    {
        //看完视频，增加套圈数量
        DynamicNetRequest.Instance.UpdateUserInfo(count, "tili", 1, (result => {
            // Tili changes only on success; this call uses mode 1 and SpendRing uses mode 2 for
            // the same "tili" field.
            if (result)
            {
                GameData.Instance.user_data.Data.Tili += count;
                moneyUiView.UpdateUIShow();
            }
        }));
    }
    /// <summary>
    /// 消耗套圈数量
    /// </summary>
    /// <param name="count"></param>
    public void SpendRing(int count)
    {
        DynamicNetRequest.Instance.UpdateUserInfo(count, "tili", 2, (result => {
            if (result)
            {
                GameData.Instance.user_data.Data.Tili -= count;
                moneyUiView.UpdateUIShow();
            }
        }));
    }
    /// <summary>
    /// 创建现金 现金飞
    /// </summary>
    /// <param name="rewardObj"></param>
    public void CreateCoinFly(GameObject rewardObj)
    {
        moneyUiView.CreateCoinFly(rewardObj);
    }
    /// <summary>
    /// 在线时长
    /// </summary>
    public void OnlineTimeDown()
    {
        // Stops once the reward is claimable or before the view exists, which also ends the
        // per-second loop.
        if (GameData.Instance.online_data.Data.Online_count >= 1 || moneyUiView == null)
            return;
        string logindataOnlineTime = "loginDataOnline";
        if (GameData.Instance.online_data.Data.Online_time <= 0)
        {
            // At zero, the reward becomes claimable and the timer reloads to 600 s for the next
            // round.
            GameData.Instance.online_data.Data.Online_count = 1;
            GameData.Instance.online_data.Data.Online_time =600;// 10分钟
            // 更改显示界面上的事情
            moneyUiView.online_text.text = "可领取";
            //动画刷新
            OnlineTextAction();
            /// 本地保存
            PlayerPrefs.SetInt(logindataOnlineTime + "count", GameData.Instance.online_data.Data.Online_count);
            // Saved under the keys "loginDataOnlinecount" and "loginDataOnlinetime".
            PlayerPrefs.SetInt(logindataOnlineTime + "time", GameData.Instance.online_data.Data.Online_time);
        }
        else
        {
            // Pauses the claimable pulse on the text while counting down.
            moneyUiView.online_text.transform.DOPause();
            PlayerPrefs.SetInt(logindataOnlineTime + "count", GameData.Instance.online_data.Data.Online_count);
            PlayerPrefs.SetInt(logindataOnlineTime + "time", GameData.Instance.online_data.Data.Online_time);
            // 125 s, say, shows 02:05.
            int m = GameData.Instance.online_data.Data.Online_time / 60;
            int s = GameData.Instance.online_data.Data.Online_time % 60;
            string str_m = m >= 10 ? m + "" : "0" + m;
            string str_s = s >= 10 ? s + "" : "0" + s;
            moneyUiView.online_text.text = str_m + ":" + str_s;
            float timer = 0;
            // A 1-second dummy tween acts as the timer, then decrements and recurses. The saved
            // time is the value shown in this tick, before the decrement.
            DOTween.To(() => timer, x => timer = x, 1, 1).OnComplete(() =>
            {
                GameData.Instance.online_data.Data.Online_time--;
                OnlineTimeDown();
            });
        }
    }
    /// <summary>
    /// 时间显示
    /// </summary>
    public void OnlineTextAction()
    {
        // Endless pulse between 0.85 and 1.0 scale, 1.2 s per cycle, started when the reward
        // becomes claimable.
        moneyUiView.online_text.transform.DOScale(new Vector3(0.85f, 0.85f, 0.85f), 0.6f).OnComplete(() =>
        {
            moneyUiView.online_text.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.6f).OnComplete(
                 OnlineTextAction
                );

        });
   }
    /// <summary>
    /// 更新提现界面显示
    /// </summary>
    public void UpdateUIShow()
    {
        moneyUiView.UpdateUIShow();
    }

}
