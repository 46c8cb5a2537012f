/*
 * A lazily created singleton that holds tutorial progress and forwards each step to a GuideView.
 * Init stores the view and starts step 1 only when the new-player flag is set. Each step method
 * sets step_index and then tells the view which overlays to show. FourthStep turns isCanClose on
 * after a 1.5-second delay, and GuideView.CanCloseGuid checks that flag before calling EndStep,
 * which clears is_new and hides the view.
 */
using UnityEngine;
using DG.Tweening;

public class GuideControl {
    private static GuideControl _instance;

    /// <summary>
    /// Must be set through Init before any step method runs, since each step calls into it.
    /// </summary>
    private GuideView guideView;

    public bool is_new = false;

    public int step_index = 0;

    public bool isCanClose = false;

    public static GuideControl Instance {
        get {
            // Created on first access to Instance.
            if (_instance == null) {
                _instance = new GuideControl();
            }
            return _instance;
        }
    }
    /// <summary>
    /// 初始化新手引导
    /// </summary>
    public void Init(GuideView value, bool type) {
        is_new = type;
        this.guideView = value;
        if (is_new) {
            FirstStep();
        }
    }
    /// <summary>
    /// 引导第一步
    /// </summary>
    public void FirstStep() {
        step_index = 1;
        Debug.Log("新手引导第一步");
        guideView.FirstStep();
    }
    /// <summary>
    /// 引导第二步
    /// </summary>
    public void SecondStep() {
        step_index = 2;
        Debug.Log("新手引导第二步");
        guideView.SecondStep();
    }
    /// <summary>
    /// 引导第三步
    /// </summary>
    public void ThirdStep() {
        // step_index jumps from 2 to 4; no step method here sets 3.
        step_index = 4;
        Debug.Log("新手引导第三步");
        guideView.ThirdStep();
    }
    public void ThirdStepTwo() {
        step_index = 5;
        Debug.Log("新手引导第三步2");
        guideView.ThirdStepTwo();
    }
    /// <summary>
    /// 引导第四步
    /// </summary>
    public void FourthStep() {
        // The view is reactivated here because the step methods before this one do not hide it.
        guideView.transform.gameObject.SetActive(true);
        step_index = 6;
        Debug.Log("新手引导第四步");
        guideView.FourthStep();
        // The tween only acts as a 1.5-second timer; timer is never read.
        float timer=0;
        DOTween.To(() => timer, x => timer = x, 1.5f, 1.5f).OnComplete(() =>
        {
            Debug.Log("可以关闭新手引导了！");
            isCanClose = true;
        });
    }
    /// <summary>
    /// 引导第五步
    /// </summary>
    public void EndStep() {
        step_index = 7;
        Debug.Log("新手引导第五步");
        // is_new is cleared before the view is hidden and restored.
        is_new = false;
        guideView.transform.gameObject.SetActive(false);
        guideView.EndStep();
    }
}
