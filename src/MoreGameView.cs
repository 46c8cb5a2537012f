/*
 * Shows the promoted games from GameData's more_game list as a one-at-a-time carousel inside a
 * popup. Init reads the list and its count, then initUI activates the recommendation nodes and
 * dots and draws the entry at choose_index. choose_index is shared by every method: ClickBtn moves
 * it with wraparound, then UpdateGameInfo fills the name, description and two remote images and
 * UpdateBottom lights the matching dot. ClickDown hands the selected entry to an Android download
 * call, and CloseWin hides the information-flow ad that Init showed before closing the popup
 * through PopControl.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MoreGameView : BasePop
{
    [Tooltip("灰色点")]  public Sprite _normal;
    [Tooltip("当前 点亮点")] public Sprite _light;
    [Tooltip("游戏底部显示小点盒子")] public GameObject bottomBox;
    [Tooltip("游戏底部游戏推荐节点")] public GameObject smallBox;
    [Tooltip("游戏名")]public Text gameName;
    [Tooltip("游戏大图")] public GameObject gameBigImage;
    [Tooltip("游戏Icon")] public GameObject gameIcon;
    [Tooltip("游戏描述")]public Text gameDesc;


    private List<MoreGameInfo> gamelist;
    private MoreGameInfo cur_game_config;
    /// <summary>
    /// Index into both gamelist and bottom_node. Init does not reset it, so reopening the popup
    /// shows the game last viewed.
    /// </summary>
    private int choose_index = 0;
    /// <summary>
    /// Cached game count from Init, read by initUI and initBottom.
    /// </summary>
    private int length = 0;

    public override void Init(System.Action<bool>[] callbackArr = null, object[] args = null, string pagername = null)
    {
        gamelist = GameData.Instance.more_game.Data.List;
        // The Count check keeps an empty list from throwing here; it logs null instead.
        Debug.Log("app推广游戏列表: "+(gamelist.Count > 0 ? gamelist[0] : null));
        length = gamelist.Count;
        initUI();
        AdControl.Instance.showInfomationFlow();
    }


    void Start()
    {
        
    }
    //小点位置存储
    private List<GameObject> bottom_node = new List<GameObject>();
    public void initUI()
    {
        // With no games, nothing is activated and no entry is drawn, so cur_game_config keeps
        // whatever it held before.
        if (length <= 0)
        {
            return;
        }
        else {
            smallBox.SetActive(true);
            gameName.gameObject.SetActive(true);
        }
        initBottom();

        //默认选中第一个
        UpdateGameInfo();
    }

    //小点数量
    void initBottom()
    {
        bottom_node.Clear();
        int btm_length = bottomBox.transform.childCount;
        // Shows one dot per game, up to the number of dot children. With 5 dots and 3 games, dots
        // 0-2 are shown and collected and dots 3-4 are hidden. ClickBtn wraps on
        // bottom_node.Count, so only as many games as there are dots can be reached.
        for (int i = 0; i < btm_length; i++)
        {
            GameObject tmp_game_go = bottomBox.transform.GetChild(i).gameObject;
            tmp_game_go.SetActive(i < length);
            if (i < length) {
                bottom_node.Add(tmp_game_go);
            }
        }
        UpdateBottom();
    }

    //更新游戏小点图标
    void UpdateBottom() {
        for (int i = 0; i < bottom_node.Count; i++)
        {
            // Exactly one dot, the one at choose_index, gets _light.
            bottom_node[i].GetComponent<Image>().sprite = i == choose_index ? _light : _normal;
        }
    }

    //更新游戏信息
    void UpdateGameInfo()
    {
        // Needs choose_index within gamelist; ClickBtn keeps it inside bottom_node's range, which
        // is never larger than the list.
        cur_game_config = gamelist[choose_index];
        gameName.text = cur_game_config.Apkname;
        gameDesc.text = cur_game_config.App_des2;

        gameIcon.GetComponent<DownImage>().LoadImage(cur_game_config.Icon_url);
        gameBigImage.GetComponent<DownImage>().LoadImage(cur_game_config.Img_url);
    }

    public void ClickBtn(int type) {
        AudioController.Instance.PlayMusicByName(AudioTags.Click, 1f);
        // Type 0 steps back and any other value steps forward. With 3 dots, going back from 0
        // gives 2 and going forward from 2 gives 0.
        if (type == 0) {
            choose_index -= 1;
            if (choose_index < 0) {
                choose_index = bottom_node.Count - 1;
            }

        }
        else {
            choose_index += 1;
            if (choose_index >= bottom_node.Count) {
                choose_index = 0;
            }
        }

        UpdateGameInfo();
        UpdateBottom();

    }

    /// <summary>
    /// 点击下载
    /// </summary>
    public void ClickDown() {
        AudioController.Instance.PlayMusicByName(AudioTags.Click,1f);
        // Off Android, only the click sound plays.
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        // Passes four fields of the selected entry to the native method "downloadApk".
        AndroidRequest.Instance.Call("downloadApk", cur_game_config.Url, cur_game_config.Apkname, cur_game_config.App_des, cur_game_config.Package);
    }

    //点击关闭
    public void CloseWin()
    {
        AdControl.Instance.hideInfomationFlow();
        AudioController.Instance.PlayMusicByName(AudioTags.Click, 1f);
        PopControl.Instance.CloseWindowByName(PopModel.MoreGameView);
    }
}
