/*
 * Keeps inactive GameObjects per tag for reuse. Put deactivates and stores an object. Get hands
 * back the first stored object, or instantiates the given template when none is stored. Clear
 * destroys a tag's stored objects but keeps the tag, and objPoolName remembers each tag once so
 * ClearAll can visit them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolModel
{
    private static ObjectPoolModel _instance;

    public static ObjectPoolModel instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ObjectPoolModel();
            }
            return _instance;
        }
    }

    //对象池数据
    Dictionary<string, List<GameObject>> objPool = new Dictionary<string, List<GameObject>>();


    /// <summary>
    /// Tags are added here only when their pool is first created, so each appears once and ClearAll
    /// clears it once.
    /// </summary>
    List<string> objPoolName = new List<string>();

    //向对象池中存入一个对象
    public void Put(GameObject obj, string objPoolTag = "")
    {
        obj.SetActive(false);
        if (objPoolTag == "" || objPoolTag == null)//如果没有添加到对象池标志
        {
            GameObject.Destroy(obj);
            return;
        }
        if (objPool.ContainsKey(objPoolTag))//已有对象池
        {
            objPool[objPoolTag].Add(obj);
            return;
        }
        objPool.Add(objPoolTag, new List<GameObject> { obj });
        objPoolName.Add(objPoolTag);
    }

    //从对象池中取一个对象
    public GameObject Get(string objPoolTag, GameObject obj, GameObject objParent = null)
    {
        GameObject pref = null;
        // Stored objects are reused oldest first and keep their current parent. obj and objParent
        // are used only when the tag is unknown or its pool is empty.
        if (objPool.ContainsKey(objPoolTag) && objPool[objPoolTag].Count > 0)
        {
            pref = objPool[objPoolTag][0];
            objPool[objPoolTag].Remove(pref);
        }
        else
        {
            if (objParent)
            {
                pref = GameObject.Instantiate(obj, objParent.transform);
            }
            else
            {
                pref = GameObject.Instantiate(obj);
            }
        }
        // Both reused and newly created objects are activated before they are returned.
        pref.SetActive(true);
        return pref;
    }

    //获取对象池大小
    public int Size(string objPoolTag)
    {
        // Counts only objects waiting in the pool, not objects that have been handed out. An
        // unknown tag gives 0.
        if (objPool.ContainsKey(objPoolTag))
        {
            return objPool[objPoolTag].Count;
        }
        else
        {
            return 0;
        }
    }

    //清理对象池
    public void Clear(string objPoolTag)
    {
        if (objPool.ContainsKey(objPoolTag))
        {
            List<GameObject> temp = objPool[objPoolTag];
            for (int i = temp.Count - 1; i >= 0; i--)
            {
                GameObject.Destroy(temp[i]);
            }
            // The tag keeps an empty list in the dictionary, so later Put calls append to it.
            objPool[objPoolTag] = new List<GameObject>();
        }
    }

    //清理所有对象池
    public void ClearAll()
    {
        foreach (var item in objPoolName)
        {
            Clear(item);
        }
    }
}
