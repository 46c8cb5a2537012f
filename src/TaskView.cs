/*
 * Shows the task list, keeping one active TaskItem under taskContent for each entry in
 * task_data.Data. The list is rebuilt whenever a TASK_UPDATE event arrives after Init has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaskView : BasePop
{
    [Tooltip("任务预制体")]
    public GameObject taskItem;

    [Tooltip("任务面板")]
    public GameObject taskContent;
    private bool isShow;
    public TaskView()
    {
        EventDispatcher.Instace.addEventListener(EventType.TASK_UPDATE, TaskUpdate);
    }

    public override void Init(Action<bool>[] callbackArr = null, object[] args = null, string pagername = null)
    {
        isShow = true;
        InitList();
        AdControl.Instance.showInfomationFlow();
    }



    private void Awake()
    {
        EventDispatcher.Instace.addEventListener(EventType.TASK_UPDATE, TaskUpdate);
    }
    public void TaskUpdate(Event evt)
    {
        // Events received before Init are ignored, since isShow starts false.
        if (!isShow)
        {
            return;
        }
        InitList();
    }

    public void InitList()
    {
        List<TaskList> list = GameData.Instance.task_data.Data;
        // Loops to the larger of entry count and child count: existing children are reused,
        // missing ones are created from the prefab, and extra ones are hidden. For example, 3
        // entries and 5 children set up children 0 to 2 and hide 3 and 4.
        int num = list.Count > taskContent.transform.childCount ? list.Count : taskContent.transform.childCount;
        for (int i = 0; i < num; i++)
        {
            if (i >= taskContent.transform.childCount)
            {
                // Each new child raises childCount, so the next index lands in this branch again
                // until every entry has a child.
                GameObject item = GameObject.Instantiate(taskItem, taskContent.transform);
                item.SetActive(true);
                item.GetComponent<TaskItem>().Init(i);
            }
            else if (i >= list.Count)
            {
                taskContent.transform.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                GameObject item = taskContent.transform.GetChild(i).gameObject;
                item.SetActive(true);
                item.GetComponent<TaskItem>().Init(i);
            }
        }
    }

    public void CloseWin()
    {
        // Records a statistic before closing; no caller callback is invoked.
        AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25616);
        AdControl.Instance.hideInfomationFlow();
        AudioController.Instance.PlayMusicByName(AudioTags.Click);
        PopControl.Instance.CloseWindowByName(PopModel.TaskView);
    }
}
