/*
 * Watches a trigger and, while a collider tagged Goods overlaps it, stores the overlapping item in
 * reward_item. Colliders named Box_1, Box_2, Flame or Car are child parts, so their parent object
 * is stored instead. Any collider leaving clears the field. Instance finds the scene's component
 * on first use and caches it.
 */
using UnityEngine;

public class ItemCollision : MonoBehaviour {

    //单例
    private static ItemCollision _instance;
    public static ItemCollision Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = FindObjectOfType(typeof(ItemCollision)) as ItemCollision;
            }
            return _instance;
        }
      
    }


    [HideInInspector]
    public GameObject reward_item;

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Goods")
        {
            if (other.name == "Box_1" || other.name == "Box_2" || other.name == "Flame" || other.name == "Car")
            {
                reward_item = other.gameObject.transform.parent.gameObject;
            }
            else{
                reward_item = other.gameObject;
            }


            //获取误差范围
            float wucha = this.transform.parent.position.y - reward_item.transform.parent.position.y;
            Debug.Log( wucha + "---误差距离---"+ this.transform.parent.position.y + "---" + reward_item.transform.parent.position.y);
        }

    }

    void OnTriggerExit(Collider other)
    {
        // This runs for any collider leaving, even while a Goods collider still overlaps; the next
        // OnTriggerStay stores the item again.
        reward_item = null;

    }


}
