/*
 * Drives the main screen and its switch into and out of a game round. Init binds this view to the
 * MainUiControl singleton. It shows or hides the withdrawal and more-games widgets according to
 * GameData.Instance.isRed, and it builds a paused, reusable tween that moves the shelf. StartGame
 * and ReturnGame slide the left and right panels, play that shelf tween forwards or backwards, and
 * set Contants.GAME_STATE. ShowOrHideMoveBtn reads GAME_STATE to decide whether the arrow buttons
 * are visible. The remaining public methods are button handlers that play a click sound and
 * forward to MainUiControl, PopControl or AdControl.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class MainUiView : MonoBehaviour
{
    /// <summary>
    /// Assigned in Init, so the Open* handlers, AddRing's tip and ShowOrHideMoveBtn's callers all
    /// need Init to have run first.
    /// </summary>
    MainUiControl mainUiControl;//主界面控制

    [Tooltip("UI-主界面底部左面UI")]
    public GameObject bottomUI_Left;
    [Tooltip("UI-主界面底部右面UI")]
    public GameObject bottomUI_Right;
    [Tooltip("UI-主界面音量键")]
    public Button music_btn;
    [Tooltip("UI-主界面提现键")]
    public Button tixian_btn;
    [Tooltip("UI-主界面更多游戏键")]
    public Button moregame_btn;
    [Tooltip("UI-游戏界面返回键")]
    public Button return_btn;
    [Tooltip("UI-主界面提现提示父节点")]
    public GameObject tixian_tip_node;
    [Tooltip("UI-主界面提现提示文本")]
    public Text tixian_tip;

    [Tooltip("UI-游戏界面开始按钮-套圈起始位置")]
    public GameObject start_pos;
    [Tooltip("UI-方向键的父物体")]
    public GameObject center_box;
    [Tooltip("UI-预制体右键")]
    public GameObject right_btn;
    [Tooltip("UI-预制体左键")]
    public GameObject left_btn;
    [Tooltip("UI-添加套圈数量")]
    public Button add_ring;
    [Tooltip("UI-提示预制体")]
    public GameObject tip_item;
    [Tooltip("UI-提示预制体的父物体--盒子")]
    public GameObject tip_item_box;
    [Tooltip("3D物品对象")]
    public GameObject item_shelf_pos;

    public RectTransform left_trans;
    public RectTransform right_trans;

    /// <summary>
    /// Cleared on the first completed StartGame, so the MoveGuide loop is launched only once.
    /// </summary>
    bool isFirstGame = true;//是否首次开始

    GameObject right_btn_item;
    GameObject left_btn_item;
    /// <summary>
    /// Shelf move toward ITEM_SHELF_ENDPOS, kept alive and paused so StartGame and ReturnGame can
    /// replay it in either direction.
    /// </summary>
    Tween start_tween;

    public GameObject guide_sphere;
    public GameObject guide_box;
    public float power;
    /// <summary>
    /// Throttle for the "rings full" tip: 0 lets the tip show, 1 blocks it until DelayFunc resets
    /// it 3 seconds later, so rapid taps show it once.
    /// </summary>
    int timedown = 0;
    public void Init()
    {
        mainUiControl = MainUiControl.Instance;
        mainUiControl.Init(this);

        //中间运动按钮
        ShowOrHideMoveBtn();
        //设置物品货架位置
        item_shelf_pos.transform.localPosition = Contants.ITEM_SHELF_STARTPOS;
        //刷新声音按钮
        music_btn.GetComponent<Image>().sprite =SpriteControl.Instance. IconUpdateMusic();
        // With isRed false, the withdrawal button, its tip, the more-games button and both bottom
        // panels stay hidden; otherwise they are shown and the two pulse loops are started.
        if (!GameData.Instance.isRed)
        {
            tixian_tip_node.SetActive(false);
            bottomUI_Left.SetActive(false);
            bottomUI_Right.SetActive(false);
            tixian_btn.gameObject.SetActive(false);
            moregame_btn.gameObject.SetActive(false);
        }
        else
        {
            tixian_btn.gameObject.SetActive(true);
            TiXianBtnAction();
            tixian_tip_node.SetActive(true);
            TIXianTipAction();
            UpdateTiXianTip();
            moregame_btn.gameObject.SetActive(true);
            bottomUI_Left.SetActive(true);
            bottomUI_Right.SetActive(true);
        }

        music_btn.transform.gameObject.SetActive(true);
        return_btn.transform.gameObject.SetActive(false);
        //游戏物品的货架位置
        start_tween = item_shelf_pos.transform.DOLocalMove(Contants.ITEM_SHELF_ENDPOS, 1.0f);
        // Without SetAutoKill(false), DOTween would discard the tween after its first run and the
        // later DOPlayForward/DOPlayBackwards calls on the transform would find nothing to play;
        // Pause keeps it from starting now.
        start_tween.SetAutoKill(false);
        start_tween.Pause();
    }

    void Start()
    {

    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame()
    {
        // Each panel tween targets the mirror of the panel's current x, taken at call time, e.g. x
        // = -300 moves to 300; ReturnGame uses the same expression, so alternate calls toggle the
        // panels back and forth.
        Debug.Log("开始游戏"+left_trans.anchoredPosition);
        // 左侧UI
        DOTween.To(()  => left_trans.anchoredPosition, x => left_trans.anchoredPosition = x, new Vector2(-left_trans.anchoredPosition.x, left_trans.anchoredPosition.y), 1.0f).OnComplete(() =>
        {
            //新手指引2
            if (GuideControl.Instance.is_new)
            {
                GuideControl.Instance.SecondStep();
            }
            if(GameData.Instance.isRed)
                bottomUI_Left.SetActive(false);
            // GAME_STATE must be Game before ShowOrHideMoveBtn runs, because that method decides
            // visibility from it.
            Contants.GAME_STATE = Game_State.Game;
            ShowOrHideMoveBtn();
            //开始放引导球
            if (isFirstGame)
            {
                // MoveGuide reschedules itself with no exit, so it is started on the first game
                // only; later games only re-show the box.
                isFirstGame = false;
                ShowOrHideSphereGuide(true);
                MoveGuide();
            }
            else
            {
                ShowOrHideSphereGuide(true); 
            }
        });
        //右侧UI
        DOTween.To(() => right_trans.anchoredPosition, x => right_trans.anchoredPosition = x, new Vector2(-right_trans.anchoredPosition.x, right_trans.anchoredPosition.y), 1.0f).OnComplete(() =>
        {
            if(GameData.Instance.isRed)
                bottomUI_Right.SetActive(false);
            // The music button gives way to the return button only after the right panel has
            // finished sliding.
            music_btn.transform.gameObject.SetActive(false);
            return_btn.transform.gameObject.SetActive(true);
        });
        // 界面移动
        item_shelf_pos.transform.DOPlayForward();
    }
    /// <summary>
    /// 返回游戏
    /// </summary>
    public void ReturnGame()
    {
        // Unlike StartGame, the widgets are restored immediately rather than in a tween callback.
        music_btn.transform.gameObject.SetActive(true);
        return_btn.transform.gameObject.SetActive(false);
        //左侧UI
        if(GameData.Instance.isRed)
        {
            tixian_btn.gameObject.SetActive(true);
            tixian_tip_node.SetActive(true);
            bottomUI_Left.SetActive(true);
            bottomUI_Right.SetActive(true);
            UpdateTiXianTip();
            moregame_btn.gameObject.SetActive(true);
        }
        //把游戏状态放回主界面
        Contants.GAME_STATE = Game_State.Main;
        // Both states are reset before ShowOrHideMoveBtn, which in Main hides the arrows.
        Contants.PLAY_STATE = Play_State.Wait;
        
        ShowOrHideMoveBtn();
        ShowOrHideSphereGuide(false);
        DOTween.To(() => left_trans.anchoredPosition, x => left_trans.anchoredPosition = x, new Vector2(-left_trans.anchoredPosition.x, left_trans.anchoredPosition.y), 1.0f).OnComplete(() =>
        {
        });
        //右侧UI
        DOTween.To(() => right_trans.anchoredPosition, x => right_trans.anchoredPosition = x, new Vector2(-right_trans.anchoredPosition.x, right_trans.anchoredPosition.y), 1.0f).OnComplete(() =>
        {
            // The start control's image and PressButton are re-enabled only once the right panel
            // has slid back.
            start_pos.transform.GetComponent<Image>().enabled = true;
            start_pos.transform.GetComponent<PressButton>().enabled = true;
        });
        // 界面移动
        item_shelf_pos.transform.DOPlayBackwards();
    }
    /// <summary>
    /// 提现按钮动画
    /// </summary>
    void TiXianBtnAction()
    {
        // Scales to 0.9, then 1.1, over 0.6 s each, then calls itself, so a 1.2 s pulse repeats
        // for as long as the object lives.
        tixian_btn.transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.6f).OnComplete(() =>
        {
            tixian_btn.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.6f).OnComplete(
                 TiXianBtnAction
                );

        });
    }
    /// <summary>
    /// 提现按钮动画
    /// </summary>
    void TIXianTipAction()
    {
        // Same self-repeating pulse as TiXianBtnAction, between 0.95 and 1.0.
        tixian_tip_node.transform.DOScale(new Vector3(0.95f, 0.95f, 0.95f), 0.6f).OnComplete(() =>
        {
            tixian_tip_node.transform.DOScale(new Vector3(1.0f, 1.0f, 1.0f), 0.6f).OnComplete(
                 TIXianTipAction
                );

        });
    }
    /// <summary>
    /// 添加套圈数量
    /// </summary>
    public void AddRing()
    {
        // 视频播放计费点
        AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25618);
        AudioController.Instance.PlayMusicByName(AudioTags.Click, 1.0f);
        //增加套圈
        if (GameData.Instance.user_data.Data.Tili >= GameData.Instance.user_data.Data.Tili_max)
        {
            // When Tili is already at or above Tili_max, no ad plays; only the tip is shown,
            // subject to the timedown throttle.
            if (timedown == 0)
            {
                timedown++;
                mainUiControl.ShowTip("套圈满满，快去套吧！");
                Debug.Log("套圈满满，快去套吧！");
                StartCoroutine(DelayFunc(3, () => {
                    timedown = 0;
                }));
            }
            return;
        }
        //进行新手指引
        if (GuideControl.Instance.is_new && GuideControl.Instance.step_index == 6)
        {
            // Guide step 6 is closed before the ad starts, whether or not the ad completes.
            GuideControl.Instance.EndStep();
        }
        //调用视频播放
        AdControl.Instance.playRewardedVideoAd(0, (isOver, adid) => {
            // The reward is given only when the ad reports it played to the end;
            // MoneyUiControl.AddRing then raises Tili only after the server accepts.
            if (isOver)
            {//播放完成发放奖励
                MoneyUiControl.Instance.AddRing(10);
            }
        });
    }

    /// <summary>
    /// Waits the given whole seconds and then invokes the callback; it has an effect only when
    /// started through StartCoroutine.
    /// </summary>
    public IEnumerator DelayFunc(int time, System.Action callback)
    {
        yield return new WaitForSeconds(time);
        callback();
    }
    /// <summary>
    /// 隐藏或者显示移动方向按钮
    /// </summary>
    public void ShowOrHideMoveBtn()
    {
        // The arrows are created from their prefabs, named "right" and "left", when center_box has
        // no children, so right_btn_item and left_btn_item are set before the switch uses them.
        if (center_box.transform.childCount == 0)
        {
            right_btn_item = Instantiate(right_btn, center_box.transform);
            right_btn_item.transform.name = "right";
            right_btn_item.SetActive(true);
            left_btn_item = Instantiate(left_btn, center_box.transform);
            left_btn_item.transform.name = "left";
            left_btn_item.SetActive(true);
        }
        // In Main the arrows are hidden; in Game they show only while PLAY_STATE is Wait; any
        // other state leaves them as they are.
        switch (Contants.GAME_STATE)
        {
            case Game_State.Main:
                if (center_box.transform.childCount != 0)
                {
                    right_btn_item.SetActive(false);
                    left_btn_item.SetActive(false);
                }
                break;
            case Game_State.Game:
                if (center_box.transform.childCount == 0)
                {
                    right_btn_item = Instantiate(right_btn, center_box.transform);
                    right_btn_item.transform.name = "right";
                    right_btn_item.SetActive(true);
                    left_btn_item = Instantiate(left_btn, center_box.transform);
                    left_btn_item.transform.name = "left";
                    left_btn_item.SetActive(true);
                }
                else
                {
                    if (Contants.PLAY_STATE == Play_State.Wait)
                    {
                        right_btn_item.SetActive(true);
                        left_btn_item.SetActive(true);
                    }
                    else
                    {
                        right_btn_item.SetActive(false);
                        left_btn_item.SetActive(false);
                    }
                }
             
                break;
            default:
               
                break;
        }
    }
    /// <summary>
    /// Takes a sphere from the pool into guide_box, puts it at the box origin and launches it with
    /// velocity (0, 7, 7). The 0.25 s dummy tween acts as a timer, so a new sphere is launched
    /// every 0.25 s, four per second.
    /// </summary>
    void MoveGuide()
    {
        var sphere = ObjectPoolController.Get("guide_sphere", guide_sphere, guide_box);
        sphere.transform.localPosition = new Vector3(0, 0, 0);
        sphere.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        sphere.GetComponent<Rigidbody>().velocity = new Vector3(0, 7, 7);
        float timer = 0;
        DOTween.To(() => timer, x => timer = x, 0.25f, 0.25f).OnComplete(() =>
        {
            MoveGuide();
        });
    }
    /// <summary>
    /// 隐藏或者显示引导小球
    /// </summary>
    /// <param name="type"></param>
    public void ShowOrHideSphereGuide(bool type)
    {
        if (type)
            guide_box.SetActive(true);
        else
            guide_box.SetActive(false);
    }
    /// <summary>
    /// 切换声音
    /// </summary>
    public void ChangeAudio()
    {     
        // Either way the icon is refreshed afterwards from SpriteControl, which chooses the
        // sprite.
        if (AudioModel.Instance.AudioState)
        {
            AudioController.Instance.StopSource();
        }
        else
        {
            AudioModel.Instance.AudioState = true;
            AudioController.Instance.PlayAudioByName(AudioTags.Bgm, 1);
        }
        music_btn.GetComponent<Image>().sprite = SpriteControl.Instance.IconUpdateMusic();
    }
    /// <summary>
    /// 打开签到页面
    /// </summary>
    public void OpenWinSign()
    {
        AudioController.Instance.PlayMusicByName(AudioTags.Click, 1.0f);
        mainUiControl.OpenWinSign();
    }
    /// <summary>
    /// 打开任务界面
    /// </summary>
    public void OpenWinTask()
    {
      
        AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25611);//埋点（主界面-任务入口）
        AudioController.Instance.PlayMusicByName(AudioTags.Click, 1.0f);
        mainUiControl.OpenWinTask();
    }
    /// <summary>
    /// 打开商品界面
    /// </summary>
    public void OpenWinGoods()
    {
        Debug.Log("打开图鉴");
        AudioController.Instance.PlayMusicByName(AudioTags.Click, 1.0f);
        mainUiControl.OpenWinExhibition();
    }
    /// <summary>
    /// 打开每日红包
    /// </summary>
    public void OpenWinOnlineRed()
    {
        Debug.Log("打开每日红包");
        AudioController.Instance.PlayMusicByName(AudioTags.Click, 1.0f);
        // Opens only when Online_count is 1, which MoneyUiControl.OnlineTimeDown sets when its
        // countdown reaches zero.
        if (GameData.Instance.online_data.Data.Online_count == 1)
        {
            mainUiControl.OpenWinOnlineRed();
         }
    }
    /// <summary>
    /// 打开幸运转盘
    /// </summary>
    public void OpenWinTurnTable()
    {
        Debug.Log("打开幸运转盘");
        AudioController.Instance.PlayMusicByName(AudioTags.Click, 1.0f);
        mainUiControl.OpenWinTurnTable();
    }
    /// <summary>
    /// 打开提现界面
    /// </summary>
    public void OpenWinTixian()
    {
        Debug.Log("打开提现界面");
        AudioController.Instance.PlayMusicByName(AudioTags.Click, 1.0f);
        mainUiControl.OpenWinTixian();
    }
    /// <summary>
    /// 打开更多游戏
    /// </summary>
    public void OpenWinMoreGame()
    {
        AudioController.Instance.PlayMusicByName(AudioTags.Click, 1.0f);
        Debug.Log("打开更多游戏弹窗");
        PopControl.Instance.ShowWindowByName(PopModel.MoreGameView, null, null, null);
    }
    /// <summary>
    /// 更新提现物品提示文字
    /// </summary>
    public void UpdateTiXianTip()
    {
        
        // recent becomes the first TXCountConfig entry greater than the unlocked count, or 5 if
        // none is. For example, with config [5, 10, 20] and count 7, recent is 10 and the tip asks
        // for 3 more items.
        int count = MainUiControl.Instance.UpadateUnlockCount();
        int recent = 5;//默认5
        List<int> item_count_array = GameData.Instance.TXCountConfig;//物品数量配置
        List<float> item_money_array = GameData.Instance.TXMoneyConfig;//物品金钱配置
        for (int i = 0; i < item_count_array.Count; i++)
        {
            if (count < item_count_array[i])
            {
                recent = item_count_array[i];
                break;
            }
        }
        tixian_tip.text = "<size=35>再解锁" + (recent - count) + "个物品即可<size=38><color=#F6E37A>提现</color></size></size>";
        List<float> money_arr = GameData.Instance.redbalance_data.Data.Special_arr;
        // The first 0 in Special_status picks the first unclaimed amount. That amount is found in
        // TXMoneyConfig, and the count threshold at the same index is compared. For example, if
        // Special_arr[1] equals TXMoneyConfig[2] and TXCountConfig[2] is 20, any count of 20 or
        // more shows "can withdraw now". This relies on the two config lists being index-aligned.
        int money_isGet = GameData.Instance.redbalance_data.Data.Special_status.IndexOf(0);
        if (money_isGet != -1)
        {
            float money = money_arr[money_isGet];
            if (count >= item_count_array[item_money_array.IndexOf(money)])
            {
                tixian_tip.text = "<size=35><color=#F6E37A>当前可立即提现</color></size>";
                
            }
        }    
    }
}
