/*
 * Returns this sphere to the guide_sphere pool after two active seconds, resetting timer so a
 * reused sphere waits two seconds again.
 */
using UnityEngine;

public class GuideSphere : MonoBehaviour
{
    float timer = 0;
    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= 2)
        {
            ObjectPoolController.Put(this.transform.gameObject, "guide_sphere");
            timer = 0;
        }
    }
}
