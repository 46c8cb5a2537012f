/*
 * Runs the ring-toss throw. Holding a press inside the start area charges a strength value that
 * power_slider shows; releasing launches this object's Rigidbody, and FixedUpdate decides when the
 * throw has ended and calls IsSuccess. The phases are shared through the static
 * Contants.PLAY_STATE: Wait becomes Ready on a press, Ready becomes Play on release, Play becomes
 * Determine when the ring stops or times out, and RestMove sets End. IsSuccess reads
 * ItemCollision's reward_item to tell a hit from a miss, opens reward or red-pack windows, and
 * counts hits so that a fifth hit shows an extra red pack first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class PlayerControl : MonoBehaviour
{
    private static PlayerControl _instance;
    public static PlayerControl Instance
    {
        get
        {
            if (null == _instance)
            {
                // Found in the scene on first access and cached. It is null if no active
                // PlayerControl exists.
                _instance = FindObjectOfType(typeof(PlayerControl)) as PlayerControl;
            }
            return _instance;
        }
    }
    /// <summary>
    /// The ring's transform. Reset paths put it back at last_player_pos with the initial rotation,
    /// while the physics acts on rb from this object.
    /// </summary>
    public GameObject player;//用来移动的物体
    [Tooltip("力量条")]
    public Slider power_slider;//力量条

    [Tooltip("力量条刻度")]
    public Image power_slider_mark;//力量条刻度

    [Tooltip("套圈在屏幕上初始位置")]
    public GameObject start_Pos;

    private Rigidbody rb;//用来移动的物体 的刚体组件
    /// <summary>
    /// Base launch speed, taken from Contants.INITIAL_VELOCITY in Start. It is added to strength*6
    /// for both velocity components and is also used as the spin rate.
    /// </summary>
    private float speed;//水平方向的推力

    /// <summary>
    /// The ring position from the previous FixedUpdate. When the position is unchanged between two
    /// steps, the throw is over.
    /// </summary>
    private Vector3 play_Pos;//玩家位置
    /// <summary>
    /// Centre of the allowed press area, taken from start_Pos in Awake. JudgeClick compares
    /// Input.mousePosition against it.
    /// </summary>
    private Vector3 start_position;//初始点击位置
    private Vector3 local_position;//移动点击位置


    /// <summary>
    /// Charging clock. It advances by 0.7 times deltaTime while the press is held and is set back
    /// to 0 on release.
    /// </summary>
    private float timer = 0;//计算按下左键时间  本次
    private float play_timer = 0;//计算套圈运动状态，是否停止
    private float strength = 0;//力量  本次
    /// <summary>
    /// Strength of the previous throw. While Ready it places power_slider_mark, and a value of 0
    /// hides the mark.
    /// </summary>
    private float last_strength = 0;//力量 上次


    private bool isGame;
    /// <summary>
    /// Makes the Result-state reset start its return tween only once; the tween's OnComplete clears
    /// it.
    /// </summary>
    private bool isMoveEnd;//相机是否在移动
    /// <summary>
    /// Ring position saved at release; misses and resets put the ring back here.
    /// </summary>
    private Vector3 last_player_pos;//上次套圈位置

    /// <summary>
    /// Latch so the stop-detection path calls IsSuccess once per throw. RestMove and the Result
    /// reset set it back to true.
    /// </summary>
    private bool enter_result = true;

    /// <summary>
    /// 初始化，有时候点击事件会偏左边，因此将X和Y轴进行校正
    /// </summary>
    private float allow_click_width, allow_click_height;

    /// <summary>
    /// Shared callback passed to the RewardView windows in IsSuccess; it only logs.
    /// </summary>
    System.Action<bool>[] action = new System.Action<bool>[]
    {
          (result)=>
          {
              Debug.Log("执行回调");
          }
    };

    /// <summary>
    /// 连续套到5个限制次数
    /// </summary>
    private int count = 0;


    //设置等待时间
    public IEnumerator DelayFunc(int time, Action callback)
    {
        yield return new WaitForSeconds(time);
        callback();
    }

    void Awake()
    {
        rb = GetComponent<Rigidbody>();//得到刚体组件
        // Gravity stays off until Move, so the ring rests at its start position.
        rb.useGravity = false;
        power_slider.transform.gameObject.SetActive(false);
        start_position = start_Pos.transform.position;

        allow_click_height = start_Pos.transform.GetComponent<RectTransform>().rect.height;
        allow_click_width = start_Pos.transform.GetComponent<RectTransform>().rect.width;

        Debug.Log("start_Pos" + start_position);
        Debug.Log("allow_click_height" + allow_click_height);
        Debug.Log("allow_click_width" + allow_click_width);

        local_position = start_position;
    }

    // Use this for initialization
    void Start()
    {
        speed = Contants.INITIAL_VELOCITY;
    }

    bool isCanshow = true;
    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount == 1)
        {
            var touch = Input.GetTouch(0);
            // Uses the touch's fingerId because the overload with no argument checks the mouse
            // pointer. A touch over UI skips the whole frame, so a button tap neither charges nor
            // releases a throw.
            if (EventSystem.current.IsPointerOverGameObject(touch.fingerId))
            {
                return;
            }
        }

        if (Contants.GAME_STATE == Game_State.Result)
        {
            power_slider.transform.gameObject.SetActive(false);//不需要控制杆
            // Once this object is back at PLAYER_INIT_POS, nothing else needs to happen in Result
            // state.
            if (transform.position == Contants.PLAYER_INIT_POS)
            {
                return;
            }

            if (!isMoveEnd)
            {
                isMoveEnd = true;
                ItemCollision.Instance.reward_item = null;
                enter_result = true;
                rb.useGravity = false;
                rb.velocity = new Vector3(0, 0, 0);
                rb.angularVelocity = new Vector3(0, 0, 0);
                player.transform.position = last_player_pos;//未套中 位置变为失败的位置
                player.transform.rotation = Quaternion.Euler(Contants.PLAYER_INIT_ROTATION);
                // This object tweens back over 0.5 s. isMoveEnd stays true until the tween
                // completes, so the frames in between do not restart the reset.
                this.transform.DOMove(Contants.PLAYER_INIT_POS, 0.5f).OnComplete(
                    () =>
                    {
                        isMoveEnd = false;
                    }
                    );
            }
        }
        else if (Contants.GAME_STATE == Game_State.Game)
        {
            // While Ready, the slider is shown at 0. During the new-user guide it is shown only
            // for steps 3 to 5.
            if (Contants.PLAY_STATE == Play_State.Ready)
            {
                if (last_strength == 0)
                {
                    //不显示力量条
                    power_slider_mark.transform.gameObject.SetActive(false);
                }
                else
                {
                    power_slider_mark.transform.gameObject.SetActive(true);
                    // Maps strength 0 to 1 onto x from -271 to 271. For example, a last_strength
                    // of 0.5 gives x = 0.
                    power_slider_mark.transform.localPosition = new Vector3(-271 + 542 * last_strength, 0, 0);//刻度需要重新赋值
                }
                if (GuideControl.Instance.is_new)
                {
                    if (GuideControl.Instance.step_index >= 3 && GuideControl.Instance.step_index <= 5)
                    {
                        power_slider.value = 0;
                        power_slider.transform.gameObject.SetActive(true);//需要控制杆
                    }
                }
                else
                {
                    power_slider.value = 0;
                    power_slider.transform.gameObject.SetActive(true);//需要控制杆
                }
            }
        }

        //决定刻度尺需要停在的位置：若为0则不显示，不为0则X轴上乘以对应的数值，从-271开始是因为中央屏幕是-271，-271 + 542是右边边线    




        if (Input.GetMouseButton(0))
        {
            if (EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }
            if (!JudgeClick())
            {
                return;
            }
            // A press on the ring during a round gets it ready to charge.
            if (Contants.GAME_STATE == Game_State.Game && Contants.PLAY_STATE == Play_State.Wait)
            {
                Contants.PLAY_STATE = Play_State.Ready;
            }

            // In any other phase, such as a throw in flight, Determine or End, the slider is
            // hidden and charging stops.
            if (Contants.PLAY_STATE != Play_State.Ready)
            {
                power_slider.transform.gameObject.SetActive(false);
                return;
            }

            // Reached on every frame the button is held with no Tili left; the ad is asked for on
            // the press's first frame only. A completed ad adds 10 rings and no throw is charged.
            if (GameData.Instance.user_data.Data.Tili <= 0)
            {
                //开启视频广告，试图获取金币
                if (Input.GetMouseButtonDown(0))
                {
                    AdControl.Instance.playRewardedVideoAd(0, (isOver, adid) =>
                    {
                        if (isOver)
                        {
                            MoneyUiControl.Instance.AddRing(10);
                        }
                    });
                }
                return;
            }

            // Marks that charging happened, so the release handler below acts only after a charged
            // press.
            isGame = true;
            // Strength rises from 0 to 1 while timer goes from 0 to 1, falls back to 0 as timer
            // goes from 1 to 1.7, then wraps to 0. At 0.7 per second, a full cycle takes about
            // 2.43 s. For example, timer 1.35 gives 1 - 0.35*10/7 = 0.5.
            timer += Time.deltaTime * 0.7f;
            if (timer > 1.7f)
            {
                timer = 0;
                strength = timer;
            }
            else if (timer > 1)
            {
                strength = 1 - (timer - 1) * 10 / 7;
            }
            else if (timer >= 0)
            {
                strength = timer;
            }
            power_slider.gameObject.SetActive(true);
            power_slider.value = strength;//更新Sample Slider 可视化界面的控制杆

        }


        if (Input.GetMouseButtonUp(0))
        {
            if (!isGame)
            {
                return;
            }
            if (Contants.PLAY_STATE != Play_State.Ready)
            {
                return;
            }
            AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25619);
            // In the new-user guide, a release at step 4 advances the guide before the throw
            // starts.
            if (GuideControl.Instance.is_new )
            {
                if (GuideControl.Instance.step_index == 4)
                {
                    GuideControl.Instance.ThirdStepTwo();
                }
            }
      
            if (Contants.PLAY_STATE == Play_State.Ready)
            {
                // Switches to Play, hides the sphere guide and the slider, toggles the move
                // buttons, and spends one ring before the launch.
                isGame = false;
                MainUiControl.Instance.ShowOrHideSphereGuide(false);
                power_slider.transform.gameObject.SetActive(false);//m_Slider用来控制户外显示的控制杆，此处为false
                Contants.PLAY_STATE = Play_State.Play;
                MainUiControl.Instance.ShowOrHideMoveBtn();
                MoneyUiControl.Instance.SpendRing(1);
            }
            // Saved so that RestMove or the Result reset can put the ring back where it was thrown
            // from.
            last_player_pos = player.transform.position;
            last_strength = strength;
            power_slider.value = 0;
            // Move reads strength, which still holds the value charged by this press.
            Move();
            local_position = start_position;
            timer = 0;
        }
    }

    //检测是否成功
    private void FixedUpdate()
    {
        if (Contants.PLAY_STATE == Play_State.Play)
        {
            // Play time advances 0.02 per FixedUpdate, so the 4.5 limit means 225 calls. After
            // that the throw is judged even if the ring still moves.
            play_timer += 0.02f;//计时
            if (play_timer >= 4.5f)
            {
                play_timer = 0;
                Contants.PLAY_STATE = Play_State.Determine;
                IsSuccess();
            }
            else
            {
                Vector3 end_pos = play_Pos;//把play_Pos 给end_pos
                // Unity's Vector3 == compares within a small tolerance, so a ring that has come to
                // rest matches its previous position and ends the throw.
                play_Pos = player.transform.position;


                if (play_Pos == end_pos)
                {
                    play_timer = 0;
                    Contants.PLAY_STATE = Play_State.Determine;
                    if (enter_result)
                    {
                        enter_result = false;
                        IsSuccess();
                    }

                }
            }
        }
    }

    //判断是否成功
    public void IsSuccess()
    {
        // A non-null reward_item counts as a hit. Otherwise RestMove runs by name after 1.0 s.
        if (ItemCollision.Instance.reward_item != null)
        {
            //统计：每日任务被执行的次数
            Statistics.Instace.saveDayStatic(Contants.task_get_five, 1);
            AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25620);
            #region   配置5次必出红包逻辑
            count++;
            // Hit handling is wrapped in a delegate so that the fifth-hit red pack can be shown
            // first and run it from its callback.
            Action func = () =>
           {
               PopModel.Instance.Reward = ItemCollision.Instance.reward_item;
               GameObject GetObj = ItemCollision.Instance.reward_item;//套中的物体
               RewardItem get_reward = GetObj.GetComponent<RewardItem>();//套中的物体的属性
               Debug.Log("本次套中" + get_reward);
               if (get_reward.name == "红包")
               {
                   AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25622);
                   // Removing a red_list entry lets RewardManager.CreateObject spawn another red
                   // pack later.
                   RewardManager.Instance.red_list.RemoveAt(0);
                   //打开窗体
                   PopControl.Instance.ShowWindowByName(PopModel.RedPackView, new System.Action<bool>[]
                   {
                       (result)=>
                       {
                           if(result)
                           {
                               Transform trans = GetObj.transform.parent.transform;
                               // Destroy takes effect at the end of the frame, so CreateObject on
                               // the next line can still read GetObj's RewardItem, name and scale
                               // to build the replacement.
                               Destroy(GetObj);
                               RewardManager.Instance.CreateObject(GetObj, trans);
                               RestMove();
                           }
                       }
                   },
                   new object[] { "4" });
               }

               else if (get_reward.data.Status == 0)
               {
                   //把所有要更新的数据计算好，配置好然后在一起传值，数据的改变
                   DynamicNetRequest.Instance.UpdateMapCount(get_reward.data.Id, 1);

                   AudioController.Instance.PlayMusicByName(AudioTags.GetNewReward);//套中新物体音效 
                  
                   // A first catch marks the goods entry as caught (Status 1) and raises its
                   // Count. 宝箱 opens RewardView with "baoxiang" and other items open it with
                   // "new".
                   get_reward.data.Status = 1;
                   get_reward.data.Count++;
                   if (get_reward.name == "宝箱")
                   {
                       AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25621);
                       PopControl.Instance.ShowWindowByName(PopModel.RewardView, action, new object[] { "baoxiang" });//套中的是宝箱
                   }
                   else
                   {
                       Statistics.Instace.saveDayStatic(Contants.task_get_new, 1);
                       PopControl.Instance.ShowWindowByName(PopModel.RewardView, action, new object[] { "new" });
                   }
               }
               else
               {
                   // A repeat catch raises Count. 宝箱 and is_turn items open RewardView, with
                   // "baoxiang" and "turn" respectively; any other item only plays a sound and a
                   // coin-fly effect.
                   get_reward.data.Count++;
                   DynamicNetRequest.Instance.UpdateMapCount(get_reward.data.Id, 1);
                   if (get_reward.name == "宝箱")
                   {
                       AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25621);
                       AudioController.Instance.PlayMusicByName(AudioTags.GetNewReward);//套中新物体音效 
                       PopControl.Instance.ShowWindowByName(PopModel.RewardView, action, new object[] { "baoxiang" });
                   }
                   else if (get_reward.is_turn)//配置幸运转盘金币
                   {
                       AudioController.Instance.PlayMusicByName(AudioTags.GetNewReward);//套中新物体音效 
                       PopControl.Instance.ShowWindowByName(PopModel.RewardView, null, new object[] { "turn" });
                   }
                   else
                   {
                       AudioController.Instance.PlayMusicByName(AudioTags.Set);//套中普通物体音效 
                       GameObject coin_move = PopModel.Instance.Reward;
                       MoneyUiControl.Instance.CreateCoinFly(coin_move);
                   }
               }
               // Runs after every hit branch, including 红包.
               MainUiControl.Instance.UpdateTixianTip();//每次得到新装备后，角标显示
           };

            // When count reaches 5 or more, RedPackView opens with "12". Its callback ignores
            // result, resets count and then runs func, so the hit itself is handled only when the
            // window calls back.
            if (count >= 5)
            {
                Debug.Log("第五次套中出红包！");
                AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25608);
                PopControl.Instance.ShowWindowByName(PopModel.RedPackView, new System.Action<bool>[]
                {
                    (result)=>
                    {
                           AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25609);
                         count=0;
                          func();
                    }
                }, new object[] { "12" });
            }
            else
            {
                func();
            }
            #endregion
        }
        else
        {
            Debug.Log("未套中");
            Invoke("RestMove", 1.0f);
        }
    }
    //判断是否是点击第一次点击的区域
    public bool JudgeClick()
    {
        Vector3 mousePos = Input.mousePosition;

        // Example: start_position (540, 300) with a 200 by 100 rect accepts x in (340, 740) and y
        // in (200, 400), excluding the bounds.
        if (mousePos.x >= start_position.x + allow_click_width || mousePos.x <= start_position.x - allow_click_width || mousePos.y >= start_position.y + allow_click_height || mousePos.y <= start_position.y - allow_click_height)
        {
            return false;
        }
        return true;
    }

    private void Move()
    {
        AudioController.Instance.PlayMusicByName(AudioTags.Throw);//投掷套环音效
        rb.useGravity = true;
        // The upward and forward components are equal, which gives a 45-degree launch. For
        // example, strength 0.5 with a speed of 10 gives (0, 13, 13). The spin is speed radians
        // per second about Y.
        rb.velocity = new Vector3(0, 1 * (strength * 6 + speed), 1 * (strength * 6 + speed));
        rb.angularVelocity = Vector3.up * speed;//赋值带动旋转的转向 
    }

    //当未套中的时候，移动到结束
    public void RestMove()
    {
        // Ends the throw. It clears the hit, re-arms enter_result, stops the physics and puts the
        // ring back at its launch position and initial rotation.
        Contants.PLAY_STATE = Play_State.End;
        ItemCollision.Instance.reward_item = null;
        enter_result = true;
        rb.useGravity = false;
        rb.velocity = new Vector3(0, 0, 0);
         rb.angularVelocity = new Vector3(0, 0, 0);
        player.transform.position = last_player_pos;
        player.transform.rotation = Quaternion.Euler(Contants.PLAYER_INIT_ROTATION);
    }
}
