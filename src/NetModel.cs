/*
 * Holds the connection settings and session values that the network code shares: server addresses,
 * game id, token, OS type, game name and the IsNet flag. LoginData is stored in PlayerPrefs under
 * a key built from the game name. The other values live only in this lazily created instance.
 */
using Newtonsoft.Json.Linq;
using System.Text;
using UnityEngine;

public class NetModel
{
    private static NetModel _instance;
    private string sbh;//设备唯一标识
    private string loginData;//本地保存loginData数据

    private bool isNet = false;
    public static NetModel Instance
    {
		get
		{
			if(_instance == null)
			{
				_instance = new NetModel();
			}
			return _instance;
		}
	}
    //网络访问地址
    private string serverurl = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "https://api.game-platform.example/";
    private string cpsurl = "https://cps.game-platform.example/";
    //游戏对应的id--------------------------------------------------具体游戏参数1
    private int gid = 56;
    /// <summary>
    /// Serverurl comes from the GAME_SERVER_URL environment variable when it is set, and from the
    /// built-in default otherwise. Request paths are appended to it directly, so the value must end
    /// with a slash.
    /// </summary>
    public string Serverurl { get => serverurl;}
    public string Cpsurl { get => cpsurl; }
    /// <summary>
    /// Gid and Token start from built-in defaults, and the login flow overwrites them before the
    /// data requests read them.
    /// </summary>
    public int Gid { get => gid; set => gid = value; } 
    public string Token { get => token; set => token = value; }//token临时值要保存


    public string Sbh { get => sbh; set => sbh = value; }
    private string token = "safafasdfsacxzczxvzxvxzcvs";//--------------------------------------------------具体游戏参数2------
    private string osType = "android";
    private string game = "qwbtl";// 改变游戏获取平台
    public string OsType { get => osType; } 
    //具体游戏提交名字
    public string Game { get => game; }
    //每次写入一个参数缓存数据
    public string LoginData
    { 
        get 
        {
            // Returns null for a missing or empty entry. Otherwise the text is parsed and
            // re-serialized through JObject.ToString, so the result is indented JSON, and
            // malformed text throws JsonReaderException.
            string appName = Game;
            string LoginData = PlayerPrefs.GetString("loginData" + appName);
            if(string.IsNullOrEmpty(LoginData))
            {
                return null;
            }
            JObject loginData = JObject.Parse(LoginData);
            return loginData.ToString();
        } 
        set 
        {
            // The setter stores the value as given, without parsing it.
            string appName = Game;
            PlayerPrefs.SetString("loginData"+appName,value);
        }
    }
    /// <summary>
    /// NetControl.LoadingProgress sets this to true after eight loading steps, and nothing here
    /// resets it.
    /// </summary>
    public bool IsNet { get => isNet; set => isNet = value; }
}
