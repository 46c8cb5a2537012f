using UnityEngine;

/// <summary>
/// Task type strings compared with TaskList.Type. TASK_UPDATE is sent by Statistics after task
/// progress changes.
/// </summary>
public class EventType
{
    /// <summary>
    /// 登录
    /// </summary>
    public const string TASK_LOGIN = "login";

    /// <summary>
    /// 通关N次
    /// </summary>
    public const string TASK_PASS_LEVEL = "pass_level";

    /// <summary>
    /// 挑战自己
    /// </summary>
    public const string TASK_RED_CHALLENGE = "red_challenge";

    /// <summary>
    /// 看广告
    /// </summary>
    public const string TASK_AD = "ad";

    /// <summary>
    /// 每日任务更新
    /// </summary>
    public const string TASK_UPDATE = "task_update";

}
