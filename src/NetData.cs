/*
 * Plain property classes that mirror the server's JSON replies. Each wrapper (GoodsData, TaskData,
 * OnlineData, TiXianSignData, TXLogData, TurnTableData) carries Code, Msg and a Data payload, and
 * the matching List class holds one record of that payload. Each property is a bare get/set over
 * its private field with no checks, so any value, including null strings, passes through
 * unchanged. Payload fields start as an empty list or an empty OnlineList, so a new wrapper reads
 * Data without null until something assigns it. TurntableView reads TurnTableList records to fill
 * and spin its wheel.
 */
using System.Collections.Generic;

//图鉴物品
public class GoodsData
{
    /// <summary>
    /// The reply status is kept as a raw int; nothing in these classes tests it.
    /// </summary>
    private int code;
    public int Code
    {
        get { return code; }
        set { code = value; }
    }
    private string msg;
    public string Msg
    {
        get { return msg; }
        set { msg = value; }
    }
    /// <summary>
    /// Starts as an empty list, so looping over a new GoodsData yields nothing instead of throwing;
    /// the setter can still replace it with null.
    /// </summary>
    private List<GoodsList> data = new List<GoodsList>();
    public List<GoodsList> Data
    {
        get { return data; }
        set { data = value; }
    }
}

public class GoodsList
{
    private int id;
    public int Id
    {
        get { return id; }
        set { id = value; }
    }
    private string name;
    public string Name
    {
        get { return name; }
        set { name = value; }
    }
    private int count;
    public int Count
    {
        get { return count; }
        set { count = value; }
    }
    private int red_status;
    public int Red_status
    {
        get { return red_status; }
        set { red_status = value; }
    }
    private int status;
    public int Status
    {
        get { return status; }
        set { status = value; }
    }
    /// <summary>
    /// Amount kept as text, so it carries whatever formatting the reply used; parse it before doing
    /// arithmetic.
    /// </summary>
    private string coin;
    public string Coin
    {
        get { return coin; }
        set { coin = value; }
    }
}

//每日任务
public class TaskData
{
    private int code;
    public int Code
    {
        get { return code; }
        set { code = value; }
    }
    private string msg;
    public string Msg
    {
        get { return msg; }
        set { msg = value; }
    }
    private List<TaskList> data = new List<TaskList>();
    public List<TaskList> Data
    {
        get { return data; }
        set { data = value; }
    }
}

public class TaskList
{
    private int id;
    public int Id
    {
        get { return id; }
        set { id = value; }
    }
    private string type;
    public string Type
    {
        get { return type; }
        set { type = value; }
    }
    private string detail;
    public string Detail
    {
        get { return detail; }
        set { detail = value; }
    }
    private int status;
    public int Status
    {
        get { return status; }
        set { status = value; }
    }
    private int count;
    public int Count
    {
        get { return count; }
        set { count = value; }
    }
    private int pass_count;
    public int Pass_count
    {
        get { return pass_count; }
        set { pass_count = value; }
    }
    private int reward_type;
    public int Reward_type
    {
        get { return reward_type; }
        set { reward_type = value; }
    }
    private int reward_count;
    public int Reward_count
    {
        get { return reward_count; }
        set { reward_count = value; }
    }
}

//在线时长红包
public class OnlineData
{
    private int code;
    public int Code
    {
        get { return code; }
        set { code = value; }
    }
    private string msg;
    public string Msg
    {
        get { return msg; }
        set { msg = value; }
    }
    /// <summary>
    /// Unlike the other wrappers, this payload is a single object rather than a list; it also
    /// starts non-null.
    /// </summary>
    private OnlineList data = new OnlineList();
    public OnlineList Data
    {
        get { return data; }
        set { data = value; }
    }
}

public class OnlineList
{
    private int online_count;
    public int Online_count
    {
        get { return online_count; }
        set { online_count = value; }
    }
    private int online_time;
    public int Online_time
    {
        get { return online_time; }
        set { online_time = value; }
    }
}

//提现签到
public class TiXianSignData
{
    private int code;
    public int Code
    {
        get { return code; }
        set { code = value; }
    }
    private string msg;
    public string Msg
    {
        get { return msg; }
        set { msg = value; }
    }
    private List<TiXianSignList> data = new List<TiXianSignList>();
    public List<TiXianSignList> Data
    {
        get { return data; }
        set { data = value; }
    }
}

public class TiXianSignList
{
    private int day;
    public int Day
    {
        get { return day; }
        set { day = value; }
    }
    private int status;
    public int Status
    {
        get { return status; }
        set { status = value; }
    }
}

//提现记录
public class TXLogData
{
    private int code;
    public int Code
    {
        get { return code; }
        set { code = value; }
    }
    private string msg;
    public string Msg
    {
        get { return msg; }
        set { msg = value; }
    }
    private List<TXLogList> data = new List<TXLogList>();
    public List<TXLogList> Data
    {
        get { return data; }
        set { data = value; }
    }
}

public class TXLogList
{
    /// <summary>
    /// Money and Addtime are strings, so they hold the reply's text as given; nothing here parses
    /// them.
    /// </summary>
    private string money;
    public string Money
    {
        get { return money; }
        set { money = value; }
    }
    private string addtime;
    public string Addtime
    {
        get { return addtime; }
        set { addtime = value; }
    }
    private int status;
    public int Status
    {
        get { return status; }
        set { status = value; }
    }
}

//幸运转盘
public class TurnTableData
{
    private int code;
    public int Code
    {
        get { return code; }
        set { code = value; }
    }
    private string msg;
    public string Msg
    {
        get { return msg; }
        set { msg = value; }
    }
    /// <summary>
    /// List order matters: TurntableView fills wheel slot i from element i, so the list needs at
    /// least as many entries as item_box has children, and the stop angle step is 360 divided by
    /// the list's Count.
    /// </summary>
    private List<TurnTableList> data = new List<TurnTableList>();
    public List<TurnTableList> Data
    {
        get { return data; }
        set { data = value; }
    }
}

public class TurnTableList
{
    /// <summary>
    /// TurnClick finds the drawn id here with FindIndex; the position it finds sets the wheel's
    /// stop angle.
    /// </summary>
    private int id;
    public int Id
    {
        get { return id; }
        set { id = value; }
    }
    /// <summary>
    /// Compared with Contants.AWARD_RED to pick the red-packet window, and passed to
    /// SpriteControl.IconGet for the slot icon.
    /// </summary>
    private string type;
    public string Type
    {
        get { return type; }
        set { type = value; }
    }
    /// <summary>
    /// Text, shown as "X" + Num on the slot and handed unchanged to the prize window.
    /// </summary>
    private string num;
    public string Num
    {
        get { return num; }
        set { num = value; }
    }
}

//执行签到
public class DoSignData
{
}

//绑定手机
public class PhoneData
{
}

//抽奖
public class LuckDraw
{
}

//红包
public class RedData
{
}

//提现档位：需要的套中数量与签到天数
public struct tixianStruct
{
    /// <summary>
    /// As a struct it is copied on assignment, so changing a copy leaves the stored entry alone.
    /// </summary>
    public int count;
    public int sign_day;
}
