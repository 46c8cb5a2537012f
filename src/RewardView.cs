/*
 * Presents a won reward object. ShowReward takes the object held in PopModel.Instance.Reward,
 * moves it under the object tagged UICamera at REWARD_POS on layer 8, spins it once and then
 * reveals the buttons. GoBtn branches on the type from args[0]: "new" and "turn" close this window
 * and open ExhibitionView or TurntableView, while "baoxiang" swings the Box_2 child and opens a
 * ring or red-packet reward window. Each follow-up window gets a callback that leads to
 * ContinueButton. ContinueButton hands the reward and its remembered parent to RewardManager,
 * destroys the displayed object, restarts player movement and reports true to this window's
 * caller.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class RewardView : BasePop
{
    [Tooltip("UI-texture")]
    public RawImage rewardTex;

    [Tooltip("继续游戏button")]
    public Button continueBtn;

    [Tooltip("特殊button")]
    public Button goBtn;

    [Tooltip("关闭button")]
    public Button closeBtn;

    [Tooltip("奖励描述")]
    public Text des_text;

    /// <summary>
    /// Set in ShowReward and read later by GoBtn and ContinueButton.
    /// </summary>
    private GameObject reward;
    /// <summary>
    /// The reward's original parent, saved before the move so ContinueButton can pass it back to
    /// RewardManager.
    /// </summary>
    private Transform transParent;
    private Action<bool>[] callback_self;
    private object[] args_self;
    private string pagername_self;
    private string type;
    /// <summary>
    /// Blocks repeated GoBtn taps. It is cleared at once for "new" and "turn", and only after the
    /// Box_2 animation for "baoxiang".
    /// </summary>
    private bool isClick;
    /// <summary>
    /// Counts accepted GoBtn taps over the life of this component; only the red-packet branch
    /// resets it.
    /// </summary>
    private int count;
    /// <summary>
    /// Pool for the random pick in GoBtn; Random.Range with an int upper bound of 2 returns 0 or 1.
    /// </summary>
    private string[] reward_type = { Contants.AWARD_RING, Contants.AWARD_RED };

    public override void Init(Action<bool>[] callbackArr = null, object[] args = null, string pagername = null)
    {
        callback_self = callbackArr;
        args_self = args;
        type = args[0].ToString();
        pagername_self = pagername;
        InitActive();
        ShowReward();
        // Pausing tweens on goBtn before starting the pulse keeps an earlier loop from running
        // alongside the new one.
        goBtn.transform.DOPause();
        GoBtnAction();
        AdControl.Instance.showInfomationFlow();
    }

    public void GoBtnAction()
    {
        // Shrinks to 0.85 and back to 1, half a second each way, then calls itself, so the pulse
        // repeats with no end.
        goBtn.transform.DOScale(new Vector3(0.85f, 0.85f, 0.85f), 0.5f).OnComplete(() =>
        {
            goBtn.transform.DOScale(new Vector3(1, 1, 1), 0.5f).OnComplete(() =>
            {
                GoBtnAction();
            });
        });
    }

    private void InitActive()
    {
        continueBtn.transform.gameObject.SetActive(false);
        goBtn.transform.gameObject.SetActive(false);
        closeBtn.transform.gameObject.SetActive(false);
        des_text.gameObject.SetActive(false);
    }

    private void ShowReward()
    {
        if (PopModel.Instance.Reward != null)
        {
            reward = PopModel.Instance.Reward;
            bool is_turn = reward.GetComponent<RewardItem>().is_turn;
            transParent = reward.transform.parent.transform;
            GameObject uiCamera = GameObject.FindGameObjectWithTag("UICamera");
            // The reward is then placed at REWARD_POS relative to the object tagged UICamera.
            reward.transform.parent = uiCamera.transform;
            reward.transform.localPosition = Contants.REWARD_POS;
            reward.layer = 8;
            // Only children and grandchildren are switched to layer 8; deeper descendants keep
            // their layer.
            if (reward.transform.childCount > 0)
            {
                int count = reward.transform.childCount;
                for (int i = 0; i < count; i++)
                {
                    reward.transform.GetChild(i).gameObject.layer = 8;
                    int count_1 = reward.transform.GetChild(i).childCount;
                    if (count_1 > 0)
                    {
                        for (int j = 0; j < count_1; j++)
                        {
                            reward.transform.GetChild(i).GetChild(j).gameObject.layer = 8;
                        }
                    }
                }
            }
            des_text.gameObject.SetActive(true);
            // The text is chosen by object name first, then by the is_turn flag of its RewardItem,
            // then by GameData.isRed.
            if (reward.name == "宝箱")
            {
                des_text.text = "恭喜套中宝箱！快打开看看吧!";
            }
            else
            {
                if (is_turn)
                {
                    des_text.text = "获得转盘！快去碰碰运气吧！";
                    AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25603);
                }
                else
                {
                    if (GameData.Instance.isRed)
                    {
                        des_text.text = "恭喜套中新物品！快去图鉴领红包吧！";
                    }
                    else
                    {
                        des_text.text = "恭喜套中新物品！";
                    }
                }
            }
            // From(true) starts the rotation a full turn ahead and ends on the current angle over
            // 5 seconds. The buttons appear only when it completes, and for type "new" without
            // isRed the go button stays hidden, leaving only close.
            reward.transform.DOLocalRotate(new Vector3(0, 360, 0), 5, RotateMode.FastBeyond360).From(true).SetEase(Ease.Linear).OnComplete(() =>
            {
                if (! GameData.Instance.isRed && type == "new")
                {
                    goBtn.transform.gameObject.SetActive(false);
                }
                else
                {
                    goBtn.transform.gameObject.SetActive(true);
                }
                closeBtn.transform.gameObject.SetActive(true);
            });
        }
        else
        {
            Debug.Log("数据为空，数据错误");
        }
    }

    public void GoBtn()
    {
        AdControl.Instance.hideInfomationFlow();
        AudioController.Instance.PlayMusicByName(AudioTags.Click);
        // The ad is hidden and the click sound plays even when the tap is then ignored.
        if (isClick)
        {
            return;
        }
        count++;
        isClick = true;
        if (type == "new")
        {
            isClick = false;
            PopControl.Instance.CloseWindowByName(PopModel.RewardView);
            // ContinueButton runs whatever result ExhibitionView reports.
            PopControl.Instance.ShowWindowByName(PopModel.ExhibitionView, new Action<bool>[] { (result) => { ContinueButton(); } }, null, null);
        }
        else if (type == "baoxiang")
        {
            // This window stays open while Box_2 rotates -45 degrees on X in 0.5 seconds, and the
            // next window opens on top of it.
            reward.transform.Find("Box_2").DOLocalRotate(new Vector3(-45, 0, 0), 0.5f, RotateMode.Fast).SetEase(Ease.Linear).OnComplete(() =>
            {
                isClick = false;
                string reward_type;
                if (GameData.Instance.isRed)
                {
                    int index = UnityEngine.Random.Range(0, this.reward_type.Length);
                    reward_type = this.reward_type[index];
                }
                else
                {
                    reward_type = Contants.AWARD_RING;
                }
                if (reward_type == Contants.AWARD_RING)
                {
                    // Ring rewards open GetRewardView with the ring type and 5; its callback
                    // continues only on true.
                    PopControl.Instance.ShowWindowByName(PopModel.GetRewardView, new Action<bool>[] { (result) => { if (result) { ContinueButton(); } } }, new object[] { reward_type, 5 }, null);
                }
                else if (reward_type == Contants.AWARD_RED)
                {
                    string open_type = "2";
                    // Every fifth accepted tap sends type "1", which RedPackView plays a rewarded
                    // video for, and restarts the count; other taps send "2". For example, a count
                    // of 4 from earlier taps becomes 5 here, so "1" is sent and count returns to
                    // 0.
                    if (count >= 5)
                    {
                        open_type = "1";
                        count = 0;
                    }
                    PopControl.Instance.ShowWindowByName(PopModel.RedPackView, new Action<bool>[] { (result) => { if (result) { ContinueButton(); } } }, new object[] { open_type }, null);
                }

            }
            );
        }
        else if (type == "turn")
        {
            isClick = false;
            PopControl.Instance.CloseWindowByName(PopModel.RewardView);
            PopControl.Instance.ShowWindowByName(PopModel.TurntableView, new Action<bool>[] { (result) => { if (result) { ContinueButton(); } } }, null, null);
        }
    }

    public void ContinueButton()
    {
        AudioController.Instance.PlayMusicByName(AudioTags.Click);
        // The displayed reward is handed with its original parent to CreateObject before it is
        // destroyed, so it must still exist at this point.
        RewardManager.Instance.CreateObject(reward, transParent);
        GameObject.Destroy(reward);
        PlayerControl.Instance.RestMove();
        CloseWin();
    }

    public void CloseWin()
    {
        AdControl.Instance.hideInfomationFlow();
        AudioController.Instance.PlayMusicByName(AudioTags.Click);
        des_text.gameObject.SetActive(false);
        if (callback_self != null && callback_self.Length > 0)
        {
            // Reports true to the caller before closing.
            callback_self[0](true);
        }
        PopControl.Instance.CloseWindowByName(PopModel.RewardView);
    }
}
