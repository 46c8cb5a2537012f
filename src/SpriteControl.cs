using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// Singleton that forwards every lookup to the SpriteView it was given. SpriteView.Init must run
/// first; until then spriteView is null and any getter throws NullReferenceException.
/// </summary>
public class SpriteControl
{
    private static SpriteControl _instance;

    private SpriteView spriteView;

    public static SpriteControl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SpriteControl();
            }
            return _instance;
        }
    }
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="value"></param>
    public void Init(SpriteView value)
    {
        // A later Init replaces the view, so lookups follow whichever SpriteView registered last.
        spriteView = value;
    }

    /// <summary>
    /// 签到图标
    /// </summary>
    public Sprite IconSign(string type)
    {
        return spriteView.IconSign(type);
    }
    /// <summary>
    /// 签到背景图
    /// </summary>
    public Sprite BgSign(int key)
    {
        return spriteView.BgSign(key);
    }
    /// <summary>
    /// 签到遮罩
    /// </summary>
    public Sprite MaskSign(int key)
    {
        return spriteView.MaskSign(key);
    }
    /// <summary>
    /// 任务按钮状态
    /// </summary>
    public Sprite BtnTask(int key)
    {
        return spriteView.BtnTask(key);
    }
    /// <summary>
    /// 任务图标
    /// </summary>
    public Sprite IconTask(int key)
    {
        return spriteView.IconTask(key);
    }
    /// <summary>
    /// 转盘指针
    /// </summary>
    public Sprite PointerTurn(int key)
    {
        return spriteView.PointerTurn(key);
    }
    /// <summary>
    /// 转盘提示
    /// </summary>
    public Sprite TipsTurn(int key)
    {
        return spriteView.TipsTurn(key);
    }
    /// <summary>
    /// 转盘按钮
    /// </summary>
    public Sprite BtnTurn(int key)
    {
        return spriteView.BtnTurn(key);
    }
    /// <summary>
    /// 图鉴物品图标
    /// </summary>
    public Sprite IconHandBook(string name)
    {
        return spriteView.IconHandBook(name);
    }
    /// <summary>
    /// 图鉴遮罩
    /// </summary>
    public Sprite MaskHandBook(string name)
    {
        return spriteView.MaskHandBook(name);
    }
    /// <summary>
    /// 更新音乐按钮状态
    /// </summary>
    public Sprite IconUpdateMusic()
    {
        return spriteView.IconUpdateMusic();
    }
    /// <summary>
    /// 获得层获得的物品图标
    /// </summary>
    public Sprite IconGet(string type)
    {
        // Valid keys are the ones SpriteView registers for the get screen, "ring" and "red".
        return spriteView.IconGet(type);
    }

}
