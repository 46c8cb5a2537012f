/*
 * Defines plain data holders that keep private fields behind get/set properties, plus a lazily
 * created GameData singleton that holds one object of several of these and of other data types.
 * Several holders share one shape: an integer code, a message string and a payload. GameData's
 * constructor creates all of its held objects and three index-aligned lists of ten entries each,
 * for amounts, counts and sign days. Reading tixian_config turns those lists into a dictionary
 * keyed by amount on first use, then returns that same dictionary on every later read.
 */
using UnityEngine;
using System.Collections.Generic;


//用户信息
public class UserData
{
    /// <summary>
    /// Code, Msg and Data are plain storage; nothing in these classes interprets the code value.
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
    /// Starts as an empty UserList, so Data is non-null until something assigns null to it.
    /// </summary>
    private UserList data = new UserList();
    public UserList Data
    {
        get { return data; }
        set { data = value; }
    }
}

/// <summary>
/// Five integer fields, all 0 on a new instance.
/// </summary>
public class UserList
{
    private int tili;
    public int Tili
    {
        get { return tili; }
        set { tili = value; }
    }

    private int money;
    public int Money
    {
        get { return money; }
        set { money = value; }
    }

    private int tili_max;
    public int Tili_max
    {
        get { return tili_max; }
        set { tili_max = value; }
    }

    private int win_count;
    public int Win_count
    {
        get { return win_count; }
        set { win_count = value; }
    }

    private int newUser;
    public int NewUser
    {
        get { return newUser; }
        set { newUser = value; }
    }
}

public class MoreGame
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
    /// Unlike UserData, no payload object is created here, so Data stays null until it is assigned.
    /// </summary>
    private MoreGameData data;
    public MoreGameData Data
    {
        get { return data; }
        set { data = value; }
    }
}

public class MoreGameData
{
    private int num;
    public int Num
    {
        get { return num; }
        set { num = value; }
    }

    private int status;
    public int Status
    {
        get { return status; }
        set { status = value; }
    }

    /// <summary>
    /// The list also starts null, so code that reads it must check for null before iterating.
    /// </summary>
    private List<MoreGameInfo> list;
    public List<MoreGameInfo> List
    {
        get { return list; }
        set { list = value; }
    }
}

/// <summary>
/// Holds strings and two int status fields; every string is null and every int is 0 on a fresh
/// instance.
/// </summary>
public class MoreGameInfo
{
    private string icon_url;
    public string Icon_url
    {
        get { return icon_url; }
        set { icon_url = value; }
    }
    private string img_url;
    public string Img_url
    {
        get { return img_url; }
        set { img_url = value; }
    }
    private string img_url2;
    public string Img_url2
    {
        get { return img_url2; }
        set { img_url2 = value; }
    }
    private string url;
    public string Url
    {
        get { return url; }
        set { url = value; }
    }

    private int id;
    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    private string apkname;
    public string Apkname
    {
        get { return apkname; }
        set { apkname = value; }
    }

    private string app_des;
    public string App_des
    {
        get { return app_des; }
        set { app_des = value; }
    }

    private string app_des2;
    public string App_des2
    {
        get { return app_des2; }
        set { app_des2 = value; }
    }

    private string package;
    public string Package
    {
        get { return package; }
        set { package = value; }
    }


    private int getStatus;
    public int GetStatus
    {
        get { return getStatus; }
        set { getStatus = value; }
    }

    private int tryPlayStatus;
    public int TryPlayStatus
    {
        get { return tryPlayStatus; }
        set { tryPlayStatus = value; }
    }
}



//红包余额
public class RedBalanceData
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
    /// Data starts null. The GameData constructor creates a RedBalanceData but not this payload.
    /// </summary>
    private RedBalanceList data;
    public RedBalanceList Data
    {
        get { return data; }
        set { data = value; }
    }
}

/// <summary>
/// Unlike its wrapper, every list here starts empty rather than null, while the strings start null
/// and the numbers start at 0.
/// </summary>
public class RedBalanceList
{
    private int game_coin;
    public int Game_coin
    {
        get { return game_coin; }
        set { game_coin = value; }
    }
    private float money;
    public float Money
    {
        get { return money; }
        set { money = value; }
    }

    private string openid;
    public string Openid
    {
        get { return openid; }
        set { openid = value; }
    }

    private string name;
    public string Name
    {
        get { return name; }
        set { name = value; }
    }

    /// <summary>
    /// A float list, the same element type as the amount keys of GameData.tixian_config.
    /// </summary>
    private List<float> withdrawal_amount = new List<float>();
    public List<float> Withdrawal_amount
    {
        get { return withdrawal_amount; }
        set { withdrawal_amount = value; }
    }

    private int exchange_rate;
    public int Exchange_rate
    {
        get { return exchange_rate; }
        set { exchange_rate = value; }
    }

    private List<int> triggers_max_num = new List<int>();
    public List<int> Triggers_max_num
    {
        get { return triggers_max_num; }
        set { triggers_max_num = value; }
    }

    private int count;
    public int Count
    {
        get { return count; }
        set { count = value; }
    }

    private List<int> triggers_now_num = new List<int>();
    public List<int> Triggers_now_num
    {
        get { return triggers_now_num; }
        set { triggers_now_num = value; }
    }

    private int new_status;
    public int New_status
    {
        get { return new_status; }
        set { new_status = value; }
    }

    /// <summary>
    /// Holds untyped objects, so whoever reads the elements must cast or check them.
    /// </summary>
    private List<object> money_code = new List<object>();
    public List<object> Money_code
    {
        get { return money_code; }
        set { money_code = value; }
    }

    private List<int> left_num = new List<int>();
    public List<int> Left_num
    {
        get { return left_num; }
        set { left_num = value; }
    }

    private int is_get_new;
    public int Is_get_new
    {
        get { return is_get_new; }
        set { is_get_new = value; }
    }

    private int rain_count;
    public int Rain_count
    {
        get { return rain_count; }
        set { rain_count = value; }
    }

    private List<float> special_arr = new List<float>();
    public List<float> Special_arr
    {
        get { return special_arr; }
        set { special_arr = value; }
    }

    private List<int> special_status = new List<int>();
    public List<int> Special_status
    {
        get { return special_status; }
        set { special_status = value; }
    }

    private List<float> special_arr2 = new List<float>();
    public List<float> Special_arr2
    {
        get { return special_arr2; }
        set { special_arr2 = value; }
    }

    private List<int> special_status2 = new List<int>();
    public List<int> Special_status2
    {
        get { return special_status2; }
        set { special_status2 = value; }
    }

    private int rain_free_count;
    public int Rain_free_count
    {
        get { return rain_free_count; }
        set { rain_free_count = value; }
    }

    private int left_time;
    public int Left_time
    {
        get { return left_time; }
        set { left_time = value; }
    }

    private int float_count;
    public int Float_count
    {
        get { return float_count; }
        set { float_count = value; }
    }

    private string nickname;
    public string Nickname
    {
        get { return nickname; }
        set { nickname = value; }
    }

    private string uid;
    public string Uid
    {
        get { return uid; }
        set { uid = value; }
    }






}


//签到
public class SignData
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
    /// Starts as an empty list, so it can be iterated with no null check.
    /// </summary>
    private List<SignList> data = new List<SignList>();
    public List<SignList> Data
    {
        get { return data; }
        set { data = value; }
    }

    /// <summary>
    /// A single value on the wrapper, separate from the Day that each SignList entry carries.
    /// </summary>
    private int day;

    public int Day
    {
        get
        {
            return day;
        }

        set
        {
            day = value;
        }
    }
}

public class SignList
{
    private int day;
    public int Day
    {
        get { return day; }
        set { day = value; }
    }

    /// <summary>
    /// Every SignList field except Day is a string, including Num and Reward, so any numeric use
    /// needs parsing first.
    /// </summary>
    private string state;
    public string State
    {
        get { return state; }
        set { state = value; }
    }
    private string award_type;
    public string Award_type
    {
        get { return award_type; }
        set { award_type = value; }
    }
    private string award;
    public string Award
    {
        get { return award; }
        set { award = value; }
    }
    private string num;
    public string Num
    {
        get { return num; }
        set { num = value; }
    }
    private string reward;
    public string Reward
    {
        get { return reward; }
        set { reward = value; }
    }
}


public class GameData
{
    private static GameData _instance;

    /// <summary>
    /// Twenty-four public string fields, each holding the text of the number in its own name, from
    /// 25602 to 25625. They are mutable instance fields, not constants.
    /// </summary>
    public string YouMeng_25602 = "25602";
    public string YouMeng_25603 = "25603";
    public string YouMeng_25604 = "25604";
    public string YouMeng_25605 = "25605";
    public string YouMeng_25606 = "25606";
    public string YouMeng_25607 = "25607";
    public string YouMeng_25608 = "25608";
    public string YouMeng_25609 = "25609";
    public string YouMeng_25610 = "25610";
    public string YouMeng_25611 = "25611";
    public string YouMeng_25612 = "25612";
    public string YouMeng_25613 = "25613";
    public string YouMeng_25614 = "25614";
    public string YouMeng_25615 = "25615";
    public string YouMeng_25616 = "25616";
    public string YouMeng_25617 = "25617";
    public string YouMeng_25618 = "25618";
    public string YouMeng_25619 = "25619";
    public string YouMeng_25620 = "25620";
    public string YouMeng_25621 = "25621";
    public string YouMeng_25622 = "25622";
    public string YouMeng_25623 = "25623";
    public string YouMeng_25624 = "25624";
    public string YouMeng_25625 = "25625";


    public static GameData Instance
    {
        get
        {
            // Created on first read and shared afterwards; the constructor below does all of the
            // setup at that moment.
            if (_instance == null)
            {
                _instance = new GameData();
            }
            return _instance;
        }
    }



    /// <summary>
    /// 个人资料
    /// </summary>
    public UserData user_data;

    /// <summary>
    /// 红包余额
    /// </summary>
    public RedBalanceData redbalance_data;
    /// <summary>
    /// 签到
    /// </summary>
    public SignData sign_data;
    /// <summary>
    /// 执行签到
    /// </summary>
    public DoSignData dosign_data;
    /// <summary>
    /// 任务
    /// </summary>
    public TaskData task_data;
    /// <summary>
    /// 转盘
    /// </summary>
    public TurnTableData turntable_data;
    /// <summary>
    /// 说明数据
    /// </summary>
    public GoodsData goods_data;
    /// <summary>
    /// 在线时长
    /// </summary>
    public OnlineData online_data;
    /// <summary>
    /// 绑定手机
    /// </summary>
    public PhoneData phone_data;
    /// <summary>
    /// 抽奖
    /// </summary>
    public LuckDraw luck_draw;
    /// <summary>
    /// 红包
    /// </summary>
    public RedData red_data;
    /// <summary>
    /// 提现签到
    /// </summary>
    public TiXianSignData tixiansign_data;
    /// <summary>
    /// 提现记录
    /// </summary>
    public TXLogData txlog_data;
    /// <summary>
    /// 更多游戏
    /// </summary>
    public MoreGame more_game;

    /// <summary>
    /// 是否弹窗红包
    /// </summary>
    public bool isRed = true;
    /// <summary>
    /// isBind starts false and bind_type starts at 0; nothing in this class changes either of them.
    /// </summary>
    public bool isBind = false;
    public int bind_type;


    /// <summary>
    /// money, count and sign_day are parallel lists: entry i of each describes one row, so they
    /// must keep the same order and enough entries.
    /// </summary>
    private List<float> money;
    /// <summary>
    /// count is public, unlike its two partners, and TXCountConfig returns this same list object.
    /// </summary>
    public List<int> count;
    private List<int> sign_day;

    /// <summary>
    /// A cache built from the three lists. The constructor creates it empty, and it is filled on
    /// the first read of tixian_config.
    /// </summary>
    private Dictionary<float, tixianStruct> _tixian_config;
    Dictionary<float, tixianStruct> initTixianConfig()
    {
        // A non-empty dictionary is treated as already built, so changes to the lists after the
        // first read are never picked up.
        if (_tixian_config.Count > 0)
        {
            return _tixian_config;
        }

        // The loop runs over count's length and indexes the other two lists at the same i, so each
        // of them needs at least that many entries. Example: at i = 4 the key 100 maps to a struct
        // with count 50 and sign_day 30.
        for (int i = 0; i < count.Count; i++)
        {
            tixianStruct ts = new tixianStruct();
            ts.count = count[i];
            ts.sign_day = sign_day[i];
            // Indexer assignment overwrites, so a repeated amount keeps only its last row. Keys
            // are floats, so a lookup succeeds only with an equal float such as 0.3f.
            _tixian_config[money[i]] = ts;
        }
        return _tixian_config;
    }

    /// <summary>
    /// Returns the count list itself, so edits made through it change the field as well.
    /// </summary>
    public List<int> TXCountConfig
    {
        get
        {
            return count;
        }
    }
    /// <summary>
    /// Returns the private money list itself, so changes made through it alter the source list and,
    /// before the first tixian_config read, the keys the map is built with.
    /// </summary>
    public List<float> TXMoneyConfig
    {
        get
        {
            return money;
        }
    }
    /// <summary>
    /// Every read goes through initTixianConfig: the first read builds the map, and later reads
    /// return the cached dictionary.
    /// </summary>
    public Dictionary<float, tixianStruct> tixian_config
    {
        get
        {
            return initTixianConfig();
        }
    }

    public GameData()
    {
        // Creates every held data object up front, so none of these public fields is null right
        // after construction.
        this.user_data = new UserData();
        this.redbalance_data = new RedBalanceData();
        this.sign_data = new SignData();
        this.dosign_data = new DoSignData();
        this.task_data = new TaskData();
        this.turntable_data = new TurnTableData();
        this.goods_data = new GoodsData();
        this.online_data = new OnlineData();
        this.phone_data = new PhoneData();
        this.luck_draw = new LuckDraw();
        this.red_data = new RedData();
        this.tixiansign_data = new TiXianSignData();
        this.txlog_data = new TXLogData();
        this.more_game = new MoreGame();

        // The dictionary exists before the lists are filled, but it stays empty until
        // tixian_config is read.
        this._tixian_config = new Dictionary<float, tixianStruct>();
        List<float> m = new List<float>();
        // Amounts in ascending order. The trailing comments give each entry's index, which lines
        // up with the count list below; index 3 holds 1, stored as 1f.
        m.Add(0.3f); //0
        m.Add(0.5f); //1
        m.Add(0.8f); //2
        m.Add(1); //3
        m.Add(100); //4
        m.Add(150); //5
        m.Add(200); //6
        m.Add(300); //7
        m.Add(500); //8
        m.Add(800); //9
        this.money = m;

        List<int> c = new List<int>();
        // Counts rise with the amount at the same index, from 10 for 0.3 up to 100 for 800.
        c.Add(10); //0
        c.Add(15); //1
        c.Add(25); //2
        c.Add(45); //3
        c.Add(50); //4
        c.Add(60); //5
        c.Add(70); //6
        c.Add(80); //7
        c.Add(90); //8
        c.Add(100); //9
        this.count = c;

        List<int> sd = new List<int>();
        // Sign days for the same ten indexes: index 0, the 0.3 row, pairs with 1, and index 9, the
        // 800 row, pairs with 180.
        sd.Add(1);
        sd.Add(2);
        sd.Add(3);
        sd.Add(5);
        sd.Add(30);
        sd.Add(60);
        sd.Add(80);
        sd.Add(100);
        sd.Add(150);
        sd.Add(180);
        this.sign_day = sd;
    }

}
