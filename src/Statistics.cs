/*
 * Records progress on daily tasks. saveDayStatic adds num to the Pass_count of each task whose
 * Type equals the given type and marks an unfinished task done once its count is reached. It then
 * announces TASK_UPDATE through EventDispatcher and reports the same increment to the server.
 */
using UnityEngine;

public class Statistics
{

    private static Statistics _instance = null;

    public static Statistics Instace
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Statistics();
            }
            return _instance;
        }
    }
    
    public void saveDayStatic(string type,int num)
    {

        // A zero or negative num only rebroadcasts the update, with no local change and no server
        // call.
        if (num <= 0)
        {
            EventDispatcher.Instace.dispatchEvent(new Event(EventType.TASK_UPDATE));
            return;
        }


        for (int i = 0; i < GameData.Instance.task_data.Data.Count; i++)
        {
            TaskList task = GameData.Instance.task_data.Data[i];
            int status = task.Status;
            int count = task.Count;

            if (type == task.Type)
            {
                task.Pass_count += num;

                // Tasks already at status 1 or 2 still collect progress but keep their status.
                // With Count 3, Pass_count 2 and num 1, Pass_count becomes 3 and status 0 becomes
                // 1.
                if (status == 0)
                {
                    //未完成
                    if (task.Pass_count >= count)
                    {
                        task.Status = 1;
                    }
                }
            }
        }

        EventDispatcher.Instace.dispatchEvent(new Event(EventType.TASK_UPDATE));

        DynamicNetRequest.Instance.saveDayTaskCount(type, num);
    }

}
