/*
 * Fills one cell of the collection view, bound to an index into GameData's goods list. Init reads
 * the name and id, then calls UpdataShow. UpdataShow picks the icon sprites and shows the lock
 * mask while the item's count is zero or less. For an owned item whose red packet is unclaimed
 * (Red_status 0), it shows a looping DOTween pulse. BtnClick on such a cell marks the packet
 * claimed, hides the collection page and opens the red packet window, whose callback redraws the
 * cell.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 图鉴物品组件
/// </summary>
public class ExhibitionItem : MonoBehaviour {
    [Tooltip("物品ICON")]
    public GameObject reward_icon;

    [Tooltip("物品ICON-遮罩")]
    public GameObject reward_icon_mask;

    [Tooltip("红包展示")]
    public GameObject reward_red;

    /// <summary>
    /// Must be a valid index into goods_data.Data; Init and UpdataShow index the list with it
    /// directly.
    /// </summary>
    private int data_index;
    private string data_name;
    private int id;
    /// <summary>
    /// True while this cell shows an unclaimed red packet; BtnClick does nothing when it is false.
    /// </summary>
    private bool isRed;

    public void Init(int index)
    {
        data_index = index;
        data_name = GameData.Instance.goods_data.Data[data_index].Name;

        id = GameData.Instance.goods_data.Data[data_index].Id;

        reward_icon.SetActive(true);
        reward_icon_mask.SetActive(true);
        reward_red.SetActive(false);
        UpdataShow();
    }

    public void RedItemAction()
    {
        // Each finished scale-down calls this method again, so the 0.5 s grow and 0.5 s shrink
        // cycle repeats until the tween is paused.
        reward_red.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f).OnComplete(() => {
            reward_red.transform.DOScale(new Vector3(1, 1, 1), 0.5f).OnComplete(RedItemAction);
        });
    }

    private void UpdataShow()
    {
        Debug.Log("------图鉴名字" + data_name);
        reward_icon.GetComponent<Image>().sprite = SpriteControl.Instance.IconHandBook(data_name);
        reward_icon_mask.GetComponent<Image>().sprite = SpriteControl.Instance.MaskHandBook(data_name);
        int count = GameData.Instance.goods_data.Data[data_index].Count;
        //红包图标状态（1：领取，0：未领取）
        int red_status = GameData.Instance.goods_data.Data[data_index].Red_status;

        if (count <= 0)
        {
            reward_icon_mask.SetActive(true);
            reward_red.transform.DOPause();
            reward_red.SetActive(false);

            return;
        }
        reward_icon_mask.SetActive(false);
        if (red_status == 0)
        {
            // A cell drawn again while its pulse runs keeps that one pulse.
            if (!isRed)
            {
                // With isRed already true the pulse is running, so a redraw does not start a
                // second one.
                RedItemAction();
            }
            isRed = true;
            reward_red.SetActive(true);
        }
        else
        {
            isRed = false;
            reward_red.transform.DOPause();
            reward_red.SetActive(false);
        }

  
       
    }

    public void BtnClick()
    {
        AdControl.Instance.hideBanner();
        AudioController.Instance.PlayMusicByName(AudioTags.Click);

        if (isRed)
        {
            PopControl.Instance.HidePager(PopModel.ExhibitionView);
            GameData.Instance.goods_data.Data[data_index].Red_status = 1;
            // The window's callback sets the status again and calls UpdataShow, which pauses the
            // pulse and hides the red packet; "11" and the item id go as window data.
            PopControl.Instance.ShowWindowByName(PopModel.RedPackView,new System.Action<bool>[] { (isOver) => { GameData.Instance.goods_data.Data[data_index].Red_status = 1; UpdataShow(); } }, new object[] { "11", id }, PopModel.ExhibitionView);
        }
    }

}
