/*
 * A paged collection popup. It lays out nine goods per page, leaving out entries named 宝箱 or 红包,
 * and shows how many of those goods are unlocked against the next threshold in
 * GameData.Instance.count. Init runs InitData, which filters once into goods_data. InitList then
 * creates or reuses page children and fills each one through InitGoods, and UpdateHandBook and
 * UpdatePro count the unlocked goods and draw the progress. RightBtn and LeftBtn slide the content
 * by one page width plus spacing over one second, and isMove makes clicks during a slide do
 * nothing. SaveData caches the content RectTransform on first use.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;

public class ExhibitionView : BasePop
{
    [Tooltip("图鉴展示位置")]
    public GameObject content = null;
    [Tooltip("一页图鉴预制体")]
    public GameObject page_item = null;
    [Tooltip("物品预支体")]
    public GameObject goods_item = null;
    [Tooltip("可领红包的进度条")]
    public Slider unlock_pro =null;
    [Tooltip("可领红包的进度条描述")]
    public Text unlock_pro_lab = null;
    [Tooltip("右键")]
    public Button right_btn = null;
    [Tooltip("左键")]
    public Button left_btn = null;
    [Tooltip("每页间隔")]
    public float space_x = 20;
    /// <summary>
    /// Only element 0 is invoked, by CloseWin.
    /// </summary>
    private Action<bool>[] callback_self = null;
    private List<GoodsList> data = null;
    /// <summary>
    /// 1-based page number, compared against page_count, which InitList sets.
    /// </summary>
    private int page_index = 1;
    private int page_count = 0;
    private List<int> unlock_arr = new List<int>();
    /// <summary>
    /// Reset to 0 in Init because UpdateHandBook only ever increments it.
    /// </summary>
    private int handbook_unlock = 0;
    private List<GoodsList> goods_data = new List<GoodsList>();
    /// <summary>
    /// Guards InitData so goods_data is filled once; without it, reopening the popup would append
    /// every entry again.
    /// </summary>
    private bool isFirst = false;
    private float item_width = 0;
    private float content_width = 0;
    private float content_pos_x = 0;
    private RectTransform content_rect = null;
    private bool isMove = false;
    /// <summary>
    /// Guards SaveData so content_rect is looked up only once.
    /// </summary>
    private bool isInit = false;
    public override void Init(Action<bool>[] callbackArr = null, object[] args = null, string pagername = null)
    {
        // The order matters: handbook_unlock must be counted by UpdateHandBook before UpdatePro
        // reads it.
        this.unlock_arr = GameData.Instance.count;
        this.handbook_unlock = 0;
        callback_self = callbackArr;
        InitData();
        InitList();
        UpdateHandBook();
        UpdatePro();
        // With a single page, page_index 1 equals page_count 1, so both buttons start disabled.
        if (page_index == 1)
        {
            left_btn.interactable = false;
        }
        if (page_index == page_count)
        {
            right_btn.interactable = false;
        }
        AdControl.Instance.showBanner();
    }
    void Start()
    {
        // The layout spacing must equal space_x, because the slide distance in RightBtn and
        // LeftBtn adds space_x to the page width.
        content.transform.GetComponent<HorizontalLayoutGroup>().spacing = space_x;
    }
    /// <summary>
    /// 对内容做处理
    /// </summary>
    void InitData()
    {
        if (!isFirst)
        {
            isFirst = true;
            data = GameData.Instance.goods_data.Data;

            //整理数据
            foreach (var item in data)
            {
                // Uses the same name filter as UpdateHandBook, so the progress count and the
                // listed goods cover the same entries.
                if (item.Name != "宝箱" && item.Name != "红包")
                {
                    goods_data.Add(item);
                }
            }
        }
    }
    void InitList()
    {
        // From here on data is the filtered list, and InitGoods indexes into it.
        data = goods_data;
        Debug.Log("------数据长度" + data.Count);
        // Nine goods per page, rounded up: 20 goods give ceil(20/9.0) = 3 pages.
        int window_count = (int)Math.Ceiling(data.Count / 9.0);
        // Loops over the larger of needed and existing pages so that leftover pages from a longer
        // list are reached and hidden.
        int child_len = window_count > content.transform.childCount ? window_count : content.transform.childCount;
        page_count = window_count;
        Debug.Log(page_count + "---图鉴一共页数");
        for (int i = 0; i < child_len; i++)
        {
            // A newly instantiated page is appended last, so GetChild(i) in InitGoods finds it.
            if (i >= content.transform.childCount)
            {
                //没有就实例化一个
                Instantiate(page_item,content.transform).SetActive(true);
                //然后初始化
                InitGoods(i);
            }
            else
            {
                if (i >= window_count)
                {
                    // Surplus pages are hidden, not destroyed, so they can be reused later.
                    content.transform.GetChild(i).gameObject.SetActive(false);
                }
                else
                {
                    content.transform.GetChild(i).gameObject.SetActive(true);
                    //然后初始化
                    InitGoods(i);
                }
            }
        }
    }
    /// <summary>
    /// Page i shows entries i*9 up to the end of the data, e.g. page 2 of 20 goods holds indices 18
    /// and 19. Each cell gets its entry's index in the unfiltered goods_data.Data.
    /// </summary>
    void InitGoods(int i)
    {
        int start = i * 9;
        // Clamps the last page: with 20 goods, page 2 runs j from 18 to 20.
        int end = ((i + 1) * 9) > data.Count ? data.Count : ((i + 1) * 9);
        for (int j = start; j < end; j++)
        {
            // Reuses an existing cell at this slot when there is one; otherwise it instantiates a
            // new one under the page.
            if (j - start >= content.transform.GetChild(i).childCount)
            {
                //超过的就预制一个
                GameObject item_go = Instantiate(goods_item, content.transform.GetChild(i).transform);
                item_go.SetActive(true);
                item_go.GetComponent<ExhibitionItem>().Init(GameData.Instance.goods_data.Data.IndexOf(data[j]));
            }
            else
            {
                GameObject item_go = content.transform.GetChild(i).GetChild(j - start).gameObject;
                item_go.SetActive(true);
                item_go.GetComponent<ExhibitionItem>().Init(GameData.Instance.goods_data.Data.IndexOf(data[j]));
            }
        }
    }
    void UpdatePro()
    {
        // Shows progress toward the first threshold still above the unlocked count; if the count
        // has reached every threshold, the label and slider are left unchanged.
        for (int i = 0; i < unlock_arr.Count; i++)
        {
            if (handbook_unlock < unlock_arr[i])
            {
                unlock_pro_lab.text = handbook_unlock + "/" + unlock_arr[i];
                // Float division: 5 unlocked against a threshold of 10 gives a slider value of
                // 0.5.
                unlock_pro.value = (float)handbook_unlock / unlock_arr[i];
                return;
            }
        }
    }
    /// <summary>
    /// 更新图鉴已解锁数量
    /// </summary>
    void UpdateHandBook()
    {
        foreach (var item in GameData.Instance.goods_data.Data)
        {
            // An entry counts as unlocked when its Count is non-zero.
            if (item.Count != 0 && item.Name != "宝箱" && item.Name != "红包")
            {
                handbook_unlock++;
            }
        }
    }
    void SaveData()
    {
        if (!isInit)
        {
            isInit = true;
            //初始化相关参数
            content_rect = content.GetComponent<RectTransform>();
            // Page width is taken from the first page child, so at least one page must exist.
            item_width = content.transform.GetChild(0).GetComponent<RectTransform>().rect.width;
            content_pos_x = content.GetComponent<RectTransform>().anchoredPosition.x;
        }
    }
    public void RightBtn()
    {
        Debug.Log("点击右键");
        AudioController.Instance.PlayMusicByName(AudioTags.Click);
        if (isMove)
        {
            return;
        }
        // Checked before the increment, so going from page 2 to 3 of 3 disables the right button.
        if (page_index == (page_count - 1))
        {
            right_btn.interactable = false;
            Debug.Log("已经到了最后一页");
        }
        if (!left_btn.interactable)
        {
            left_btn.interactable = true;
        }
        // Set before the tween starts and cleared in OnComplete.
        isMove = true;
        page_index += 1;
        SaveData();
        // Re-read on every click so the target is relative to the current position: at x = 0, with
        // width 700 and space_x 20, the target is -720.
        item_width = content.transform.GetChild(0).GetComponent<RectTransform>().rect.width;
        content_pos_x = content.GetComponent<RectTransform>().anchoredPosition.x;
        DOTween.To(() => content_rect.anchoredPosition, x => content_rect.anchoredPosition = x, new Vector2(content_pos_x - item_width - space_x, 0), 1f).OnComplete(delegate ()
        {
            isMove = false;
        });
    }
    public void LeftBtn()
    {
        AudioController.Instance.PlayMusicByName(AudioTags.Click);
        Debug.Log("点击左键");
        if (isMove)
        {
            return;
        }
        // Checked before the decrement, so moving from page 2 to page 1 disables the left button.
        if (page_index == 2)
        {
            left_btn.interactable = false;
            Debug.Log("已经到了第一页");
        }
        if (!right_btn.interactable)
        {
            right_btn.interactable = true;
        }
        isMove = true;
        page_index -= 1;
        SaveData();
        item_width = content.transform.GetChild(0).GetComponent<RectTransform>().rect.width;
        content_pos_x = content.GetComponent<RectTransform>().anchoredPosition.x;
        // Mirror of RightBtn: from -720 with the same sizes, the target is back at 0.
        DOTween.To(() => content_rect.anchoredPosition, x => content_rect.anchoredPosition = x, new Vector2(content_pos_x + item_width + space_x, 0), 1f).OnComplete(delegate ()
        {
            isMove = false;
        });
    }
    public void CloseWin()
    {
        AdControl.Instance.hideBanner();
        AudioController.Instance.PlayMusicByName(AudioTags.Click);
        if (callback_self != null && callback_self.Length > 0)
        {
            callback_self[0].Invoke(true);
        }
        PopControl.Instance.CloseWindowByName(PopModel.ExhibitionView);
    }
}
