/*
 * Two list-row components. TXLogItem fills one withdrawal record from a string dictionary.
 * TaskItem binds to an index in GameData's daily task list and draws its description, progress and
 * reward icon. It turns the task's status into a button mode: 0 goes to where the task can be
 * done, 1 claims the reward from the server, and 2 does nothing. A successful claim bumps the
 * stored status, closes the task window and opens the coin or red packet window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Newtonsoft.Json.Linq;

/// <summary>
/// 提现记录组件
/// </summary>
public class TXLogItem : MonoBehaviour
{

    [Tooltip("金钱数额")]
    public Text money_lab;

    [Tooltip("提现时间")]
    public Text tx_time;

    [Tooltip("提现状态")]
    public Image icon;

    [Tooltip("提现状态图标数组")]
    public Sprite[] iconArr;

    public void init(Dictionary<string,string> json)
    {
        Debug.Log("json::: " + json);
        // The keys money, addtime and status must exist; status must parse to an int that is a
        // valid index into iconArr, or this throws.
        money_lab.text = "金额  " + json["money"];
        tx_time.text = json["addtime"];

        int status = int.Parse(json["status"]);
        icon.sprite = iconArr[status];
    }

}




/// <summary>
/// 任务物品组件
/// </summary>
public class TaskItem : MonoBehaviour
{
    [Tooltip("任务描述")]
    public GameObject des;

    [Tooltip("任务奖励描述")]
    public GameObject award_num;

    [Tooltip("任务icon")]
    public GameObject icon;

    [Tooltip("任务按钮")]
    public GameObject button;

    [Tooltip("任务进度条")]
    public Slider slider;

    [Tooltip("任务进度条描述")]
    public GameObject slider_text;

    private int index;
    private TaskList taskList_Data;
    //点击按钮执行行为的类型,0是跳转，1是获取，2是已领取
    private int click_type;
    /// <summary>
    /// True while a claim request is pending; further claim clicks return early until the response
    /// arrives.
    /// </summary>
    private bool ispost;

    public void Init(int index_value)
    {
        //获取任务数据

        index = index_value;

        InitDayTask();
    }

    public void InitDayTask()
    {

        taskList_Data = GameData.Instance.task_data.Data[index];
        int status = taskList_Data.Status;
        int count = taskList_Data.Count;
        int pass_count = taskList_Data.Pass_count;

        int reward_type = taskList_Data.Reward_type;
        int reward_count = taskList_Data.Reward_count;

        //任务描述
        des.GetComponent<Text>().text = taskList_Data.Detail;

        //任务进度
        pass_count = pass_count > count ? count : pass_count;
        // Progress is clamped first: Pass_count 7 with Count 5 becomes 5, giving a full slider and
        // the text "5/5".
        slider.value = (float)pass_count / count;
        slider_text.GetComponent<Text>().text = pass_count + "/" + count;

        // Reward type 1 shows the coin icon with its amount; any other value shows the red packet
        // icon with the amount hidden.
        if (reward_type == 1)
        {
            //金币icon
            icon.GetComponent<Image>().sprite = SpriteControl.Instance.IconTask(0);
            award_num.SetActive(true);
            award_num.GetComponent<Text>().text = reward_count.ToString();
        }
        else
        {
            //红包icon
            icon.GetComponent<Image>().sprite = SpriteControl.Instance.IconTask(1);
            award_num.SetActive(false);
        }

        //任务按钮
        if (status == 0 && pass_count >= count)
        {
            status = 1;
        }


        button.GetComponent<Image>().sprite = SpriteControl.Instance.BtnTask(status);
        // A status other than 0, 1 or 2 matches no case in BtnClick, so the button does nothing.
        click_type = status;

    }

    /// <summary>
    /// 按钮点击事件
    /// </summary>
    public void BtnClick()
    {
        AudioController.Instance.PlayMusicByName(AudioTags.Click);

        string task_type = taskList_Data.Type;
        int id = taskList_Data.Id;
        switch (click_type)
        {
            case 1:
                //可领取
                if (ispost)
                {
                    return;
                }

                // Each known task type sends its own stat event; an unknown type instead hides the
                // feed ad and closes the task window before the request.
                switch (task_type)
                {

                    case (EventType.TASK_LOGIN):
                        AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25612);
                        break;
                    case (EventType.TASK_AD):
                        AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25615);
                        break;
                    case (EventType.TASK_RED_CHALLENGE):
                        AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25614);
                        break;
                    case (EventType.TASK_PASS_LEVEL):
                        AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25613);
                        break;
                    default:
                        AdControl.Instance.hideInfomationFlow();
                        PopControl.Instance.CloseWindowByName(PopModel.TaskView);
                        break;

                }

                ispost = true;

                DynamicNetRequest.Instance.GetTaskReward(id, (result, data) => {
                    ispost = false;
                    //领取成功
                    if (result)
                    {
                        // Reads data.reward_type from the response; a missing key or a non-integer
                        // value throws inside the callback.
                        int type = int.Parse(data["data"]["reward_type"].ToString());
                        // Incrementing moves a claimable task from 1 to 2, so if the row is
                        // redrawn later it shows as claimed.
                        GameData.Instance.task_data.Data[index].Status++;
                        AdControl.Instance.hideInfomationFlow();
                        PopControl.Instance.CloseWindowByName(PopModel.TaskView);
                        //金币
                        if (type == 1)
                        {
                            int reward_count = int.Parse(data["data"]["reward"].ToString());

                            //显示金币获取界面
                            object[] data1 = new object[2] { Contants.AWARD_RING, reward_count };
                            PopControl.Instance.ShowWindowByName(PopModel.GetRewardView, null, data1);
                        }
                        else
                        {
                            //显示红包获取界面
                            PopControl.Instance.ShowWindowByName(PopModel.RedPackView, null, new object[] { "2" });
                        }


                    }

                });


                break;
            //已领取
            case 2:
                break;

            //跳转
            case 0:
                switch (task_type)
                {

                    // The login task has no destination, so clicking it before it completes does
                    // nothing.
                    case (EventType.TASK_LOGIN):
                        break;

                    //打开视频
                    case (EventType.TASK_AD):
                        PopControl.Instance.CloseWindowByName(PopModel.TaskView);
                        AdControl.Instance.hideInfomationFlow();
                        // The empty callback leaves the progress work to getAdState, which credits
                        // the "ad" tasks through Statistics on a completed view.
                        AdControl.Instance.playRewardedVideoAd(0, (isover,adid) =>
                        {
            
                        });

                        break;

                    case (EventType.TASK_RED_CHALLENGE):
                        AdControl.Instance.hideInfomationFlow();
                        PopControl.Instance.CloseWindowByName(PopModel.TaskView);
                        break;
                    case (EventType.TASK_PASS_LEVEL):

                        AdControl.Instance.hideInfomationFlow();
                        PopControl.Instance.CloseWindowByName(PopModel.TaskView);

                        break;

                    default:

                        AdControl.Instance.hideInfomationFlow();
                        PopControl.Instance.CloseWindowByName(PopModel.TaskView);
                        break;

                }

                break;

        }

    }

}
