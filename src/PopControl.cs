/*
 * Lazily created singleton that forwards popup open, close and sub-page calls to the PopView
 * stored by Init. PopView.Init registers itself here, so it has to run before any of these calls.
 */
using UnityEngine;

public class PopControl
{
    private static PopControl _instance;
    private PopView popView;
    //管理类
    public static PopControl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PopControl();
            }
            return _instance;
        }
    }
    /// <summary>
    /// A later call replaces the stored view.
    /// </summary>
    public void Init(PopView value)
    {
        popView = value;
        
    }
    //打开一个弹窗
    //传 回调，传入参数，类名，一级弹窗的父名称
    public void ShowWindowByName(string name, System.Action<bool>[] callbackArr = null, object[] args = null, string pagername = null)
    {
        popView.ShowWindowByName(name, callbackArr, args, pagername);
    }
    //关闭一个弹窗
    public void CloseWindowByName(string name)
    {
        popView.CloseWindowByName(name);
    }
    //打开一级弹窗的二级页面
    public void ShowPager(string name)
    {
        popView.ShowPager(name);
    }
    //关闭一级弹窗的二级页面
    public void HidePager(string name)
    {
        popView.HidePager(name);
    }
}
