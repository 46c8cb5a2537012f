/*
 * The top money bar. It registers with MoneyUiControl, restores the online red-packet countdown
 * from PlayerPrefs, and shows the coin balance (Money times 10000) and the ring count against its
 * maximum. CreateCoinFly throws five pooled coins out from a reward object, moves them into a
 * 750-unit-wide canvas space and flies them to target_Money. After 1.9 seconds it destroys the
 * reward, credits its Coin value, recreates the reward and resets player movement.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MoneyUiView : MonoBehaviour
{
    private MoneyUiControl moneyUiControl = null;
    [Tooltip("金币数量")]
    public Text coin_text = null;
    [Tooltip("套圈数量显示")]
    public Text ring_text = null;
    [Tooltip("在线红包状态和时间")]
    public Text online_text = null;
    public Camera mainCamera;
    public RectTransform canvasTrans;
    public Transform target_Money = null;
    public GameObject Coin;

    /// <summary>
    /// 计时器
    /// </summary>
    private float timeCount = 0;
    /// <summary>
    /// moneyUiControl must be assigned first, because InitOnline and UpdateUIShow both use it.
    /// </summary>
    public void Init()
    {
        moneyUiControl = MoneyUiControl.Instance;
        moneyUiControl.Init(this);

        InitOnline();

        UpdateUIShow();
    }
    public void UpdateUIShow()
    {
        coin_text.text = ChangeCoin(GameData.Instance.redbalance_data.Data.Money);
        // Both branches write the same text; they differ only in isAddRing, which is false only
        // when Tili is above Tili_max.
        if (GameData.Instance.user_data.Data.Tili > GameData.Instance.user_data.Data.Tili_max)
        {
            Debug.Log(GameData.Instance.user_data.Data.Tili + "------套圈数量");
            ring_text.text = GameData.Instance.user_data.Data.Tili + "/" + GameData.Instance.user_data.Data.Tili_max;
            moneyUiControl.isAddRing = false;
        }
        else if (GameData.Instance.user_data.Data.Tili <= GameData.Instance.user_data.Data.Tili_max)
        {
            Debug.Log(GameData.Instance.user_data.Data.Tili + "------套圈数量");
            ring_text.text = GameData.Instance.user_data.Data.Tili + "/" + GameData.Instance.user_data.Data.Tili_max;
            moneyUiControl.isAddRing = true;
        }
    }
    private void InitOnline()
    {
        string key = "loginDataOnline";
        // GetInt returns 0 for a missing key, so two zeros are taken as no record and seeded with
        // count 0 and a 600-second timer.
        int count = PlayerPrefs.GetInt(key + "count");
        int time = PlayerPrefs.GetInt(key + "time");
        if (time == 0 && count == 0)
        {
            Debug.Log("本地没有记录====" + time + "===" + count);
            PlayerPrefs.SetInt(key + "count", 0);
            PlayerPrefs.SetInt(key + "time", 600);
            GameData.Instance.online_data.Data.Online_count = 0;
            GameData.Instance.online_data.Data.Online_time = 600;
            moneyUiControl.OnlineTimeDown();
        }
        else
        {
            Debug.Log("本地有记录====" + time + "===" + count);

            // count 1 marks the packet as claimable: the label pulses and the time is reset to 600
            // without starting the countdown.
            if (count == 1)
            {
                online_text.text = "可领取";
                OnlineTextAction();
                GameData.Instance.online_data.Data.Online_count = 1;
                GameData.Instance.online_data.Data.Online_time = 600;
            }
            else
            {
                GameData.Instance.online_data.Data.Online_count = count;
                GameData.Instance.online_data.Data.Online_time = time;
                moneyUiControl.OnlineTimeDown();
            }
        }
    }
    public void OnlineTextAction()
    {
        // Loops indefinitely: scale to 0.85 over 0.6 seconds, back to 1 over 0.6 seconds, then
        // call itself again.
        online_text.transform.DOScale(new Vector3(0.85f, 0.85f, 0.85f), 0.6f).OnComplete(() => 
        {
            online_text.transform.DOScale(new Vector3(1f, 1f, 1f), 0.6f).OnComplete(OnlineTextAction);
        });
    }
    /// <summary>
    /// Both branches give the same result: Money scaled by 10000, so 0.13 becomes "1300".
    /// </summary>
    private string ChangeCoin(float num)
    {
        string return_s;
        if (num < 1)
        {
            return_s = (num * 10000) + "";

        }
        else
        {
            return_s = (num * 10000) + "";
        }
        return return_s;

    }
    /// <summary>
    /// Maps a world position to canvas units 750 wide with the origin at the center. On a 1500x3000
    /// screen, screenHeight is 1500 and the screen center (750, 1500) scales to (375, 750), then
    /// shifts to (0, 0).
    /// </summary>
    public Vector3 ChangeTransform(GameObject rewardObj)
    {
        Vector3 pos = mainCamera.WorldToScreenPoint(rewardObj.transform.position);
        float screenWidth = 750;
        float screenHeight = screenWidth / Screen.width * Screen.height;
        pos *= (screenWidth / Screen.width);
        pos.x -= screenWidth / 2;
        pos.y -= screenHeight / 2;
        pos.z = 0f;
        return pos;
    }
    /// <summary>
    /// Same mapping, but it uses transform.position directly as screen pixels, with no camera
    /// projection.
    /// </summary>
    public Vector3 ChangePointTransform(Transform transform)
    {
        Vector3 pos = transform.position;
        float screenWidth = 750;
        float screenHeight = screenWidth / Screen.width * Screen.height;
        pos *= (screenWidth / Screen.width);
        pos.x -= screenWidth / 2;
        pos.y -= screenHeight / 2;
        pos.z = 0f;
        return pos;
    }
    public void CreateCoinFly(GameObject rewardObj)
    {
        // Five coins are thrown, and the index i sets each coin's direction in JumpPosition.
        for (int i = 0; i < 5; i++)
        {
            GameObject coin = ObjectPoolController.Get("coin", Coin, canvasTrans.gameObject);
            // 使其成为画布Canvas的子节点，起到吸附作用
            coin.transform.SetParent(canvasTrans);
            coin.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            //创建在奖励物体上
            CoinAnimation(coin, rewardObj, i);
        }
        // 经过1.9s回收节点，并增加金币
        int timer = 0;
        // The tween serves as a 1.9-second timer, just longer than each coin's 0.5 + 0.3 + 1 =
        // 1.8-second sequence.
        DOTween.To(() => timer, x => timer = x, 1, 1.9f).
            OnComplete(() => {
                // The parent and the Coin value are read before Destroy; Unity removes the object
                // only at the end of the frame, so it is still usable by CreateObject below.
                Transform parentPos = rewardObj.transform.parent.transform;
                int count = int.Parse(rewardObj.GetComponent<RewardItem>().data.Coin);
                Destroy(rewardObj);
                //金币一定要在奖励物体的原父节点消失，并插入到新的父节点
                moneyUiControl.AddCoin(count);
                RewardManager.Instance.CreateObject(rewardObj, parentPos);
                PlayerControl.Instance.RestMove();
            });
    }
    private void CoinAnimation(GameObject coin, GameObject rewardObj, int i)
    {
        Vector3 targetPos = ChangeTransform(rewardObj);
        Vector3 to_target_postion = ChangePointTransform(target_Money.transform);

        Debug.Log(to_target_postion + "目标坐标");
        // 设置初始位置（奖励物体初始位置）
        coin.transform.localPosition = targetPos;

        // 1.先做位置变化
        Vector3 jump_target = JumpPosition(5, i)+ targetPos;
        Sequence sequence = DOTween.Sequence();
        // Jumps out 100 units high in 0.5 seconds, waits 0.3 seconds, eases to the wallet over 1
        // second, then plays the sound and returns the coin to the pool.
        sequence.Append(coin.transform.DOLocalJump(jump_target, 100, 1, 0.5f));
        sequence.AppendInterval(0.3f);
        sequence.Append(coin.transform.DOLocalMove(to_target_postion, 1f).SetEase(Ease.OutQuart));
        sequence.AppendCallback(() =>
        {
            AudioController.Instance.PlayMusicByName(AudioTags.Coin);
            ObjectPoolController.Put(coin, "coin");
        });
    }
    private Vector3 JumpPosition(int count,int i) 
    {
        float range = Random.Range(0f, 1f);
        // With count 5, the angle is 3.6πi radians, which for i = 0 to 4 gives 0°, 288°, 216°,
        // 144° and 72°, five directions 72° apart.
        double angle = (System.Math.PI / (2 * count)) * (i * 36);
        // Random.Range on floats includes both ends, so the radius runs from 120 to 170.
        float ratio = Mathf.Floor(range * 50);
        return new Vector3((float)System.Math.Cos(angle) * (120+ ratio), (float)System.Math.Sin(angle) * (120+ ratio), 0);
    }
}
