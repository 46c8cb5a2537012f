/*
 * Fills the reward slots under item_Box and respawns a caught reward in its slot. InitBox rebuilds
 * the caught and uncaught threeObject lists from goods Status, then CreateRedOrCar picks four
 * twoObject indexes and counts 红包 picks in red_list. CreateObject chooses a replacement by the
 * caught item's tier, spawns it at 0.1 scale and tweens it to the caught item's scale over 0.5 s.
 * The code treats the last twoObject entry as the red pack. red_list, from which PlayerControl
 * removes an entry when a 红包 is collected, decides whether that entry is forced, allowed or
 * excluded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RewardManager : MonoBehaviour
{
    private static RewardManager _instance;

    public static RewardManager Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = FindObjectOfType(typeof(RewardManager)) as RewardManager;
            }
            return _instance;
        }
    }

    /// <summary>
    /// 容器   刚开始的三个容器里面 放什么是固定死的
    /// 说明：通过网络条件限制可以盛放的物体
    /// </summary>
    public GameObject item_Box;

    /// <summary>
    /// 放11个的奖励
    /// </summary>
    public GameObject[] oneObject;

    /// <summary>
    /// 放4个的奖励
    /// </summary>
    public GameObject[] twoObject;

    /// <summary>
    /// 放13个的奖励
    /// 说明：此数组依靠静态数据是不会发生变化的，必须进行初始化
    /// </summary>
    public GameObject[] threeObject;

    /// <summary>
    /// 放8个的奖励
    /// </summary>
    public GameObject[] fourObject;

    /// <summary>
    /// 控制IOS出一个红包的问题
    /// </summary>
    public List<int> red_list = new List<int>();

    /// <summary>
    /// threeObject prefabs whose goods entry has a nonzero Status. three_no below holds those with
    /// Status 0. initThreeTwoArray rebuilds both lists.
    /// </summary>
    private List<GameObject> three_get = new List<GameObject>();

    private List<GameObject> three_no = new List<GameObject>();

    public void InitBox()
    {
        initThreeTwoArray();//从数据表获取中心的13个装备 像随机，根据中级领取情况进行随机的装备替换
        // Fills index_list, which the loop reads as index_list[i - 1] for slots with i from 1 to
        // 4.
        CreateRedOrCar();

        //二级级奖励物体随机
        for (int i = 0; i < item_Box.transform.childCount; i++)
        {
            // Children must be named Item1, Item2 and so on. A missing name makes Find return null
            // and .gameObject throw.
            GameObject Get_Item = item_Box.transform.Find("Item" + (i + 1)).gameObject; //二级三级随机装备的容器

            if (i < 5)//三级11个满了5个
            {
                //容器总个数：17，前5个容器固定数量，后12个数量变化
                if (i == 0)//第一个位置放置的套靠背
                {
                    // The first slot always gets oneObject[0] at tier First.
                    var reward = Instantiate(oneObject[0], Get_Item.transform);//套靠背，固定三级
                    RewardItem reward_item = reward.GetComponent<RewardItem>();
                    reward_item.Init(oneObject[0].name, Reward_State.First, true);
                    reward_list.Add(reward);
                }
                else if (i < 5)//剩余的4个数量是固定的
                {
                    int indx = index_list[i - 1];
                    var reward = Instantiate(twoObject[indx], Get_Item.transform);
                    RewardItem reward_item = reward.GetComponent<RewardItem>();
                    reward_item.Init(twoObject[indx].name, Reward_State.First, true);

                    reward_list.Add(reward);
                }
            }
            else if (i < 18)
            {

                //剩余物体进行判断，为了产出红包，套中登录，未套中登录作为概率存在

                GameObject prefab;
                // A roll of 0 to 54 out of 0 to 99, or an empty three_get, prefers an uncaught
                // prefab and falls back to a caught one. Otherwise a caught one is picked. If both
                // lists are empty, the index lookup throws.
                if (UnityEngine.Random.Range(0, 100) < 55 || three_get.Count == 0)
                {
                    if (three_no.Count > 0)
                    {
                        prefab = three_no[UnityEngine.Random.Range(0, three_no.Count)];
                    }
                    else
                    {
                        prefab = three_get[UnityEngine.Random.Range(0, three_get.Count)];
                    }
                }
                else
                {
                    prefab = three_get[UnityEngine.Random.Range(0, three_get.Count)];
                }

                var reward = Instantiate(prefab, Get_Item.transform);
                RewardItem reward_item = reward.GetComponent<RewardItem>();
                reward_item.Init(prefab.name, Reward_State.Second, true);
                reward_list.Add(reward);
            }
            else if (i < 23)
            {
                // Indexes 18 to 22 get a random tier-Third prefab. Any child past Item23 is left
                // empty.
                int number = UnityEngine.Random.Range(0, fourObject.Length);
                var reward = Instantiate(fourObject[number], Get_Item.transform);
                RewardItem reward_item = reward.GetComponent<RewardItem>();
                reward_item.Init(fourObject[number].name, Reward_State.Third, true);
                reward_list.Add(reward);
            }
        }
    }

    /// <summary>
    /// 创建新装备
    /// </summary>
    /// <param name="reward">获取的装备</param>
    /// <param name="transParent">坐标系变化</param>
    public void CreateObject(GameObject reward, Transform transParent)
    {
        // Rebuilt on each call, so the picks reflect the latest Status values.
        initThreeTwoArray();
        int number;
        Reward_State reward_state = reward.GetComponent<RewardItem>().reward_state;//奖品装备状态
        string name = reward.name;
        // Read before the caught object is gone, so the new item grows back to the same size.
        Vector3 vector = reward.transform.localScale;//获取奖品装备的大小  获取被套中的物体的大小
        switch (reward_state)
        {

            //套靠背、红包规则：第二个强制红包第二个必须为红包，满足：没有红包，已经红包的数量为2
            case Reward_State.First://三级逻辑配置：目前第二个必领取红包于AB测试配置文件里面
                // A caught 宝箱 at tier First is always replaced by oneObject[0].
                if (name == "宝箱")
                {
                    var Get_Item = Instantiate(oneObject[0], transParent);
                    Get_Item.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);//设置为更改前的值 套裁的时候是0.1
                    Get_Item.transform.DOScale(vector, 0.5f);//缩放到原来大小 以便进行动画播放
                    RewardItem reward_item = Get_Item.GetComponent<RewardItem>();
                    reward_item.Init(oneObject[0].name, Reward_State.First, false);

                }
                else
                {
                    if (GameData.Instance.isRed)
                    {
                        // With two red packs counted, the last twoObject entry is excluded from
                        // the range, so no 红包 spawns.
                        if (red_list.Count == 2)
                        {
                            number = UnityEngine.Random.Range(0, twoObject.Length - 1);
                            var Get_Item = Instantiate(twoObject[number], transParent);
                            Get_Item.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);//设置为更改前的值 套裁的时候是0.1
                            Get_Item.transform.DOScale(vector, 0.5f);//缩放到原来大小 以便进行动画播放
                            RewardItem reward_item = Get_Item.GetComponent<RewardItem>();
                            reward_item.Init(twoObject[number].name, Reward_State.First, false);
                        }
                        else
                        {

                            //生成的红包不能超过两个
                            if (red_list.Count == 0)
                            {
                                //直接生成红包
                                var Get_Item = Instantiate(twoObject[twoObject.Length - 1], transParent);
                                Get_Item.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);//设置为更改前的值 套裁的时候是0.1
                                Get_Item.transform.DOScale(vector, 0.5f);//缩放到原来大小 以便进行动画播放
                                RewardItem reward_item = Get_Item.GetComponent<RewardItem>();
                                reward_item.Init(twoObject[twoObject.Length - 1].name, Reward_State.First, false);

                                // With red_list empty, the last twoObject entry was spawned
                                // unconditionally just above, and it is counted here.
                                red_list.Add(1);
                            }
                            else
                            {
                                number = UnityEngine.Random.Range(0, twoObject.Length);
                                var Get_Item = Instantiate(twoObject[number], transParent);
                                Get_Item.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);//设置为更改前的值 套裁的时候是0.1
                                Get_Item.transform.DOScale(vector, 0.5f);//缩放到原来大小 以便进行动画播放
                                RewardItem reward_item = Get_Item.GetComponent<RewardItem>();
                                reward_item.Init(twoObject[number].name, Reward_State.First, false);
                                // Init renamed the clone to the prefab name, so this matches "红包"
                                // without Unity's "(Clone)" suffix. One counted pack plus this
                                // pick makes 2.
                                if (Get_Item.name == "红包")
                                {
                                    red_list.Add(1);
                                }
                            }
                        }
                    }
                    else
                    {
                        // With isRed off, the last twoObject entry is never picked.
                        number = UnityEngine.Random.Range(0, twoObject.Length - 1);
                        var Get_Item = Instantiate(twoObject[number], transParent);
                        Get_Item.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);//设置为更改前的值 套裁的时候是0.1
                        Get_Item.transform.DOScale(vector, 0.5f);//缩放到原来大小 以便进行动画播放
                        RewardItem reward_item = Get_Item.GetComponent<RewardItem>();
                        reward_item.Init(twoObject[number].name, Reward_State.First, false);
                    }
                }
                break;
            case Reward_State.Second://中级级规则：未套中数组内随机获取，但为了红包，设定套中、未套中机会
                GameObject prefab;
                // Uses the same 55-in-100 preference for uncaught prefabs as the tier-Second slots
                // in InitBox.
                if (UnityEngine.Random.Range(0, 100) < 55 || three_get.Count == 0)
                {
                    if (three_no.Count > 0)
                    {
                        prefab = three_no[UnityEngine.Random.Range(0, three_no.Count)];
                    }
                    else
                    {
                        prefab = three_get[UnityEngine.Random.Range(0, three_get.Count)];
                    }
                }
                else
                {
                    prefab = three_get[UnityEngine.Random.Range(0, three_get.Count)];
                }
                var getMiddle = Instantiate(prefab, transParent);
                getMiddle.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);//设置为更改前的值 套裁的时候是0.1
                getMiddle.transform.DOScale(vector, 0.5f);//缩放到原来大小 以便进行动画播放

                RewardItem middleReward = getMiddle.GetComponent<RewardItem>();
                middleReward.Init(prefab.name, Reward_State.Second, false);
                break;
            case Reward_State.Third://高级规则
                number = UnityEngine.Random.Range(0, fourObject.Length);
                var Get_Item4 = Instantiate(fourObject[number], transParent);
                Get_Item4.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);//设置为更改前的值 套裁的时候是0.1
                Get_Item4.transform.DOScale(vector, 0.5f);//缩放到原来大小 以便进行动画播放
                RewardItem reward_item4 = Get_Item4.GetComponent<RewardItem>();
                reward_item4.Init(fourObject[number].name, Reward_State.Third, false);
                break;
            // These tiers spawn no replacement.
            case Reward_State.Fourth:
            case Reward_State.None:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// With isRed on, draws four indexes over all of twoObject and clears both lists and retries
    /// recursively until 1 or 2 of them are 红包. For example, three 红包 picks cause a redraw. With
    /// isRed off, the last entry is excluded and no retry happens. Neither list is cleared before
    /// the first draw.
    /// </summary>
    private void CreateRedOrCar()
    {
        //生成装备
        if (GameData.Instance.isRed)
        {
            for (int a = 0; a < 4; a++)
            {
                int number_1 = UnityEngine.Random.Range(0, twoObject.Length);
                if (twoObject[number_1].name == "红包")
                {
                    red_list.Add(1);
                }
                index_list.Add(number_1);
            }

            //红包数量不在1到2之间时重新生成
            if (red_list.Count < 1)
            {
                red_list.Clear();
                index_list.Clear();
                CreateRedOrCar();
            }
            else if (red_list.Count > 2)
            {
                red_list.Clear();
                index_list.Clear();
                CreateRedOrCar();
            }
            else
            {
                Debug.Log("生成结束");
            }

        }
        else
        {
            for (int a = 0; a < 4; a++)
            {
                int number_1 = UnityEngine.Random.Range(0, twoObject.Length - 1);
                if (twoObject[number_1].name == "红包")
                {
                    red_list.Add(1);
                }
                index_list.Add(number_1);
            }
        }
    }

    /// <summary>
    /// 通过数据名称获得该物体的状态数据
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public GoodsList GetRewardByName(string name)
    {
        // Returns the first goods entry with an equal Name, or null when none matches.
        foreach (var data in GameData.Instance.goods_data.Data)
        {
            if (data.Name == name)
            {
                return data;
            }
        }
        return null;
    }

    /// <summary>
    /// 从数据表获取13个物体，因为开服的时候为0，不会有任何物体产生，所以每次必须进行动态更新查询
    /// 因为注入的动态数据与静态数据保持一致，只是筛选的方式不同而已
    /// </summary>
    public void initThreeTwoArray()
    {
        three_get.Clear();
        three_no.Clear();
        List<GoodsList> goodsLiset = GameData.Instance.goods_data.Data;
        int length = goodsLiset.Count;
        for (int i = 0; i < length; i++)
        {
            // Goods that have no threeObject prefab of the same name are skipped.
            GameObject obj = GetObjFromThreeArrByName(goodsLiset[i].Name);
            if (goodsLiset[i].Status == 0)//未领取
            {
                if (obj != null)
                {
                    three_no.Add(obj);
                }
            }
            else//领取
            {
                if (obj != null)
                {
                    three_get.Add(obj);
                }
            }
        }
        Debug.Log("套中长度：" + three_get.Count + "，未套中长度：" + three_no.Count);
    }

    /// <summary>
    /// 通过名称获取预制物体
    /// 因为进行领取新装备+50，未领取-50的设定，因此只能针对开服阶段实现全部不领取为0，剩下的默认-50（加50），只能进行此种设计
    /// 开服阶段金币生产机制，对物体的领取和未领取动态获得所生成的物体进行判定，一级级的数据始终是保持的，替换由动态控制
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public GameObject GetObjFromThreeArrByName(string name)
    {
        // Returns the first threeObject prefab with this exact name, or null.
        foreach (GameObject obj in threeObject)
        {
            if (obj.name == name)
            {
                return obj;
            }
        }
        return null;
    }

    /// <summary>
    /// Collects the objects InitBox spawns; CreateObject does not add its replacements here.
    /// </summary>
    public List<GameObject> reward_list = new List<GameObject>();

    /// <summary>
    /// 随机生成四个容器  红包、套袖、钢笔
    /// </summary>
    private List<int> index_list = new List<int>();



}
