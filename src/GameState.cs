
//游戏状态
public enum Game_State
{
    Main,
    Begin,
    Game,
    Result
}

//投掷状态
public enum Play_State
{
    Wait,
    Ready,
    Play,
    Flying,
    Determine,
    End
}

//奖品等级
public enum Reward_State
{
    /// <summary>
    /// Value 0, the default of any Reward_State field not yet assigned.
    /// </summary>
    None,
    First,
    Second,
    Third,
    Fourth
}
