/*
 * After the first scene loads at startup, any launch not in the scene named Loading is sent there,
 * so play begins from the loading flow.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class InitializeOnLoad : MonoBehaviour
{
    /// <summary>
    /// 程序启动时强制从loading界面进入，以免使用clone关闭场景时程序出错
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    private static void Initialize()
    {
        if (SceneManager.GetActiveScene().name == "Loading")
        {
            return;
        }

        SceneManager.LoadScene("Loading");

    }
}
