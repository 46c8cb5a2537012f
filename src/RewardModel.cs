using UnityEngine;

/// <summary>
/// Holds a tier, which stays None until set.
/// </summary>
public class RewardModel
{
    /// <summary>
    /// 奖励状态
    /// </summary>
    public Reward_State reward_State = Reward_State.None;
}
