/*
 * Static entry points that forward each pooling call to the shared ObjectPoolModel instance, so
 * callers need no reference to it. Pools are keyed by a tag string, and Put with an empty tag
 * destroys the object instead of storing it.
 */
using UnityEngine;

public class ObjectPoolController
{
    //向对象池中存入一个对象
    public static void Put(GameObject obj, string objPoolTag = "")
    {
        ObjectPoolModel.instance.Put(obj, objPoolTag);
    }

    //从对象池中取一个对象
    public static GameObject Get(string objPoolTag, GameObject obj = null, GameObject objParent = null)
    {
        return ObjectPoolModel.instance.Get(objPoolTag,obj, objParent);
    }

    //获取对象池大小
    public static int Size(string objPoolTag)
    {
        return ObjectPoolModel.instance.Size(objPoolTag);
    }

    //清理对象池,销毁里面的所有对象
    public static void Clear(string objPoolTag)
    {
        ObjectPoolModel.instance.Clear(objPoolTag);
    }

    //清理所有对象池,销毁里面的所有对象
    public static void ClearAll()
    {
        ObjectPoolModel.instance.ClearAll();
    }
}
