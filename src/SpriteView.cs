/*
 * Holds the sprite arrays and two atlases assigned in the inspector, and registers itself with the
 * SpriteControl singleton, which forwards every lookup here. Init also builds the string-keyed
 * dictionaries for sign-in and reward icons. The other getters index the arrays directly, so an
 * index out of range throws. Init must run before any lookup, and running it twice makes
 * Dictionary.Add throw on the duplicate keys.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

public class SpriteView : MonoBehaviour
{
    [Tooltip("签到奖励icon")]
    public Sprite[] icon_sign_spr = null;
    /// <summary>
    /// Filled by InitIconSign with the keys ring, red and superred.
    /// </summary>
    private Dictionary<string, Sprite> icon_sign = new Dictionary<string, Sprite>();
    [Tooltip("签到每天背景地图")]
    public Sprite[] bg_sign = null;
    [Tooltip("签到完成遮罩")]
    public Sprite[] mask_sign = null;
    [Tooltip("任务按钮状态")]
    public Sprite[] btn_task = null;
    [Tooltip("任务icon")]
    public Sprite[] icon_task = null;
    [Tooltip("转盘指针")]
    public Sprite[] pointer_turn = null;
    [Tooltip("转盘状态提示")]
    public Sprite[] tips_turn = null;
    [Tooltip("转盘抽奖按钮")]
    public Sprite[] btn_turn = null;
    [Tooltip("物品ICON-图集")]
    public SpriteAtlas icon_atlas=null;
    [Tooltip("物品ICON遮罩-图集")]
    public SpriteAtlas mask_atlas = null;
    [Tooltip("任务icon")]
    public Sprite[] icon_get_spr = null;
    /// <summary>
    /// Filled by InitIconGet with only ring and red.
    /// </summary>
    private Dictionary<string, Sprite> icon_get = new Dictionary<string, Sprite>();
    [Tooltip("任务icon")]
    public Sprite[] icon_music_btn = null;
    private SpriteControl spriteControl = null;
    /// <summary>
    /// 存储各图片精灵与对应的key
    /// </summary>
    public void Init()
    {
        spriteControl = SpriteControl.Instance;
        spriteControl.Init(this);
        InitIconSign();
        InitIconGet();
    }
    /// <summary>
    /// 签到
    /// </summary>
    private void InitIconSign()
    {
        // icon_sign_spr must hold at least three sprites, in the order ring, red, superred.
        icon_sign.Add("ring", icon_sign_spr[0]);
        icon_sign.Add("red", icon_sign_spr[1]);
        icon_sign.Add("superred", icon_sign_spr[2]);

    }
    /// <summary>
    /// 获得层获得的物品图标
    /// </summary>
    private void InitIconGet()
    {
        // icon_get_spr must hold at least two sprites, in the order ring, red.
        icon_get.Add("ring", icon_get_spr[0]);
        icon_get.Add("red", icon_get_spr[1]);

    }
    /// <summary>
    /// 获得签到图片物品Icon
    /// </summary>
    public Sprite IconSign(string type)
    {
        // An unknown type throws KeyNotFoundException.
        return icon_sign[type];
    }
    /// <summary>
    /// 获得签到背景
    /// </summary>
    public Sprite BgSign(int key)
    {
        // The key is a direct array index, with no range check.
        return bg_sign[key];
    }
    /// <summary>
    /// 获得签到罩子
    /// </summary>
    public Sprite MaskSign(int key)
    {
        return mask_sign[key];
    }
    /// <summary>
    /// 获得每日任务按钮
    /// </summary>
    public Sprite BtnTask(int key)
    {
        return btn_task[key];
    }
    /// <summary>
    /// 获得每日任务Icon
    /// </summary>
    public Sprite IconTask(int key)
    {
        return icon_task[key];
    }
    /// <summary>
    /// 获得转盘指针
    /// </summary>
    public Sprite PointerTurn(int key)
    {
        return pointer_turn[key];
    }
    /// <summary>
    /// 获得转盘提示
    /// </summary>
    public Sprite TipsTurn(int key)
    {
        return tips_turn[key];
    }
    /// <summary>
    /// 获得转盘按钮
    /// </summary>
    public Sprite BtnTurn(int key)
    {
        return btn_turn[key];
    }
    /// <summary>
    /// 获得图鉴物品图标
    /// </summary>
    public Sprite IconHandBook(string name)
    {
        // GetSprite returns null when no sprite matches the name, which MaskHandBook checks for.
        return icon_atlas.GetSprite(name);
    }
    /// <summary>
    /// 获得图鉴遮罩
    /// </summary>
    public Sprite MaskHandBook(string name)
    {
        //目前名字一样
        Sprite item = mask_atlas.GetSprite(name);
        if (item == null)
        {
            // Falls back by replacing the last character with 1: "item3" becomes "item1". An empty
            // name makes Substring throw.
            string name_after = name.Substring(0, name.Length - 1) + 1;
            item = mask_atlas.GetSprite(name_after);
        }
        return item;
    }
    /// <summary>
    /// 更新音乐按钮状态
    /// </summary>
    public Sprite IconUpdateMusic()
    {
        Sprite music_item;
        // Index 0 is used while audio is on and index 1 while it is off.
        if (AudioModel.Instance.AudioState)
        {
            music_item = icon_music_btn[0];
        }
        else
        {
            music_item = icon_music_btn[1];
        }
        return music_item;
    }
    /// <summary>
    /// 获得层获得的物品图标
    /// </summary>
    public Sprite IconGet(string type)
    {
        // Only "ring" and "red" exist; any other key throws.
        return icon_get[type];
    }
}
