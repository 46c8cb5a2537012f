/*
 * Process-wide mutable statics for game and play state, initial player and camera placement, shelf
 * animation endpoints and string keys. The task_* strings equal the EventType task constants, so
 * Statistics.saveDayStatic can match them against each task's Type. AWARD_RING is passed as the
 * first element of the reward window data.
 */
using UnityEngine;

/// <summary>
/// 全局静态参数
/// </summary>
public class Contants
{
	//游戏状态
	public static Game_State GAME_STATE = Game_State.Main;
    /// <summary>
    /// PressButton acts only while GAME_STATE is Main.
    /// </summary>
    public static Play_State PLAY_STATE = Play_State.Wait;
    //玩家位置
    public static Vector3 PLAYER_INIT_POS = new Vector3(0,2.79f,-11.29f );
    //玩家角度
    public static Vector3 PLAYER_INIT_ROTATION = new Vector3(0, 0, 0);
    //初速度
    public static float INITIAL_VELOCITY = 7.5f;
    //镜头位置
    public static Vector3 CAMERA_INIT_POS = new Vector3(0,8.38f,-17.9f);
    //镜头角度
    public static Vector3 CAMERA_INIT_ROTATION = new Vector3(20.9f, 0, 0);

    //镜头游戏角度
    public static Vector3 CAMERA_MOVE_ROTATION = new Vector3(10, 20, 0);

    //球滑落打击到游戏物品后的相对位置
    public static Vector3 REWARD_POS = new Vector3(0,0,5);

    //陈列架动画的开始结束位置
    public static Vector3 ITEM_SHELF_STARTPOS = new Vector3(2.5f,-1.2f,4.5f);
    public static Vector3 ITEM_SHELF_ENDPOS = new Vector3(2.5f, -1.2f, 10);

    public static string task_ad = "ad";
    public static string task_get_new = "red_challenge";
    public static string task_get_five = "pass_level";
    public static string task_login = "login";


    public const string AWARD_RED = "red";
    public const string AWARD_RING = "ring";
}
