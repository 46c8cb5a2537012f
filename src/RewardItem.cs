/*
 * Holds a spawned reward's tier and its GoodsList record, which Init looks up by name through
 * RewardManager after renaming the GameObject to that name. is_turn becomes true only when
 * GameData.isRed is on, the item's Count is above 0 and its tier is Second. Even then it needs a
 * roll of 0 to 75 out of 0 to 99, which is 76 chances in 100. In that case a Turn prefab is also
 * created under the Turn_Box child.
 */
using System;
using UnityEngine;

public class RewardItem : MonoBehaviour
{

    /// <summary>
    /// 状态
    /// </summary>
    public Reward_State reward_state;

    /// <summary>
    /// 数据
    /// </summary>
    public GoodsList data;

    public bool is_turn;

    /// <summary>
    /// 初始化函数
    /// </summary>
    /// <param name="name"></param>
    /// <param name="state"></param>
    public void Init(string name, Reward_State state,bool is_first)
    {
        is_turn = false;//默认不是幸运转盘

        this.name = name;
        reward_state = state;
        data = RewardManager.Instance.GetRewardByName(name);
        IsSpecialReward(is_first);
    }

    /// <summary>
    /// 中级奖励-幸运转盘判定
    /// </summary>
    private void IsSpecialReward(bool is_first)
    {
        if (!GameData.Instance.isRed)//AB测试开关
        {
            return;
        }

        if(data.Count <= 0)
        {
            return;
        }

        if(reward_state != Reward_State.Second)//此处配置为中级红包设置幸运装备
        {
            return;
        }

        int number = UnityEngine.Random.Range(0, 100);

        if (number <= 75)//满足生成条件
        {
            is_turn = true;//用来判定领取装备界面是否存在领取金币
            Transform item_box = transform.Find("Turn_Box");
            Instantiate(Resources.Load<GameObject>("TuenTable/Turn"), item_box);
        }
    }
}
