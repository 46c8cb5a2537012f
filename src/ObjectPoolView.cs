/*
 * Button handlers that try out the pool with two tags. Odd-numbered buttons take an object from
 * node1 or node2, built from obj1 or obj2 under this object when the pool is empty. Even-numbered
 * buttons return the oldest object taken, and the last three clear pools. pool1 and pool2 track
 * the objects currently handed out.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolView : MonoBehaviour
{
    public GameObject obj1;

    public GameObject obj2;

    List<GameObject> pool1 = new List<GameObject>();
    List<GameObject> pool2 = new List<GameObject>();

    public void OnClick1()
    {
        GameObject g = ObjectPoolController.Get("node1", obj1, this.gameObject);
        pool1.Add(g);
    }

    public void OnClick2()
    {
        if (pool1.Count > 0)
        {
            ObjectPoolController.Put(pool1[0], "node1");
            pool1.RemoveAt(0);
        }
    }

    public void OnClick3()
    {
        GameObject g = ObjectPoolController.Get("node2", obj2, this.gameObject);
        pool2.Add(g);
    }

    public void OnClick4()
    {
        if (pool2.Count > 0)
        {
            ObjectPoolController.Put(pool2[0], "node2");
            pool2.RemoveAt(0);
        }
    }

    public void OnClick5()
    {
        // Clear destroys only objects waiting in the pool. Objects still listed in pool1 stay
        // active and can be returned later.
        ObjectPoolController.Clear("node1");
    }

    public void OnClick6()
    {
        ObjectPoolController.Clear("node2");
    }

    public void OnClick7()
    {
        ObjectPoolController.ClearAll();
    }
}
