/*
 * A MonoBehaviour that toggles the tutorial overlays (masks, tip text, pointing finger, power bar
 * and direction-button group) for each step that GuideControl drives. Each step method sets the
 * whole set of objects it touches, so steps do not depend on what the previous one left active.
 * Init hides the step-1 and step-2 objects before registering with GuideControl. CanCloseGuid is
 * wired to the button under the mask and ends the guide once closing is allowed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GuideView : MonoBehaviour
{
    [Tooltip("第一步遮罩")]
    public GameObject bg_mask1;
    [Tooltip("第二步遮罩")]
    public GameObject bg_mask2;
    [Tooltip("第四步遮罩")]
    public GameObject bg_mask3;
    [Tooltip("提示信息")]
    public GameObject tip_des;
    [Tooltip("提示信息-补充套圈")]
    public GameObject tip_des2;
    [Tooltip("提示手指")]
    public GameObject finger;
    [Tooltip("能量条")]
    public GameObject power;
    [Tooltip("方向键父节点")]
    public GameObject CentenBox;
    private GuideControl guideControl = null;
    /// <summary>
    /// Hides first, because GuideControl.Init may call FirstStep right away, and FirstStep turns
    /// these objects back on.
    /// </summary>
    public void Init(bool value)
    {
        bg_mask1.SetActive(false);
        bg_mask2.SetActive(false);
        tip_des.SetActive(false);
        finger.SetActive(false);
        guideControl = GuideControl.Instance;
        guideControl.Init(this, value);
    }
    public void FirstStep()
    {
        bg_mask1.SetActive(true);
        bg_mask2.SetActive(false);
        tip_des.SetActive(true);
        finger.SetActive(true);
        // The tip text is changed through the Text component on tip_des.
        tip_des.transform.GetComponent<Text>().text = "点击套圈开始游戏";
    }
    public void SecondStep()
    {
        bg_mask1.SetActive(false);
        bg_mask2.SetActive(true);
        tip_des.SetActive(true);
        finger.SetActive(false);
        tip_des.transform.GetComponent<Text>().text = "点击套圈两侧按钮调整扔出方向";
    }
    public void ThirdStep()
    {
        bg_mask1.SetActive(true);
        bg_mask2.SetActive(false);
        tip_des.SetActive(true);
        finger.SetActive(true);
        tip_des.transform.GetComponent<Text>().text = "长按套圈，观察力量条";
    }
    public void ThirdStepTwo()
    {
        // Clears every overlay, leaving the ring free for the long press shown in the third step.
        bg_mask1.SetActive(false);
        bg_mask2.SetActive(false);
        tip_des.SetActive(false);
        finger.SetActive(false);
    }
    public void FourthStep()
    {
        // Hides the power bar and direction buttons for the closing overlay; EndStep turns them
        // back on.
        power.SetActive(false);
        CentenBox.SetActive(false);
        bg_mask1.SetActive(false);
        bg_mask2.SetActive(false);
        bg_mask3.SetActive(true);
        tip_des.SetActive(false);
        tip_des2.SetActive(true);
        finger.SetActive(false);
    }
    public void EndStep()
    {
        CentenBox.SetActive(true);
        power.SetActive(true);
        bg_mask1.SetActive(false);
        bg_mask2.SetActive(false);
        bg_mask3.SetActive(false);
        tip_des.SetActive(false);
        tip_des2.SetActive(false);
        finger.SetActive(false);
    }
    /// <summary>
    /// 遮罩下方的按键
    /// </summary>
    public void CanCloseGuid()
    {
        // Clicks are ignored until FourthStep's 1.5-second delay has set isCanClose.
        if (GuideControl.Instance.isCanClose)
        {
            GuideControl.Instance.EndStep();
        }
    }
}
