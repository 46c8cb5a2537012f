using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Newtonsoft.Json.Linq;

/// <summary>
/// Loads strNextScenesName in the background and switches only after the login request has finished
/// (NetModel.IsNet).
/// </summary>
public class Load : MonoBehaviour {
    //场景加载
    [Tooltip("跳转场景的名称")]
    public string strNextScenesName;

    //进度条
    public Slider slider;
    //进度文本
    public Text progress_text;

    //是否请求完成
    public bool isNet;

    //异步操作对象
    private AsyncOperation asyOper;

    void Start()
    {
        AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25623);
        StartGame();
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame()
    {
        // Loading is started before login, so the two run in parallel.
        StartCoroutine("LoadNextLevel");
        //请求登录
        NetControl.Instance.Initlogin();
    }
    /// <summary>
    /// 强制重开游戏
    /// </summary>
    public void ResetStartGame()
    {
        string Game = NetModel.Instance.Game;
        // Overwrites the saved login data for this game key before logging in again.
        PlayerPrefs.SetString("loginData" + Game, null);
        // LoadNextLevel, started by StartGame, is still waiting for the login: a second one would
        // queue a load behind the first, which then never gets to switch.
        //请求登录
        NetControl.Instance.Initlogin();
    }


    IEnumerator LoadNextLevel()
    {
        //读取下一场景
        asyOper = SceneManager.LoadSceneAsync(strNextScenesName);
        //阻止当加载完成自动切换
        asyOper.allowSceneActivation = false;

        //执行
        while (!asyOper.isDone)
        {
            //执行进度条
            if (asyOper.progress < 0.9f)
            {
                slider.value = asyOper.progress;
            }
            else
            {
                slider.value = 1;
            }
            //修改进度百分比
            progress_text.text = (int)(slider.value * 100) + "%";

            //判断网络请求是否完成
            if (NetModel.Instance.IsNet)
            {
                // If login never finishes, this screen keeps waiting.
                asyOper.allowSceneActivation = true;
            }
            yield return null;
        }

    }


    public void ClearData(){
        // Deletes all PlayerPrefs, including the sound setting and the saved login.
        PlayerPrefs.DeleteAll();
    }


}
