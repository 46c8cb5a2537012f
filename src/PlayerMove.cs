/*
 * Moves the object tagged Player sideways. When isMove is set, Update steps it right if this
 * object is named "right" and left otherwise, by speed times deltaTime, and stops stepping once
 * local x reaches 10 or -10. With several PlayerMove objects, Instance holds whichever ran Awake
 * last.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour {

    public static PlayerMove  Instance;

    public float speed = 2;

    private GameObject go;

    public bool isMove = false;

    public bool isClick = false;

	// Use this for initialization
	void Awake () {
        Instance = this;
	}

    void Start()
    {
        go = GameObject.FindGameObjectWithTag("Player");
    }
	
    /// <summary>
    /// LocalPosition x轴 场景内套圈物体的左右移动限制：-10 - 10
    /// </summary>
	void Update () {
        if(isMove)
        {
            Debug.Log(transform.name);
            if(transform.name == "right")
            {
                if(go.transform.localPosition.x >= 10)
                {
                    isMove = false;
                }
                else
                {
                    go.transform.Translate(Vector3.right*Time.deltaTime* speed, Space.Self);
                    // isMove is cleared after each step, so a caller has to set it every frame to
                    // keep the object moving.
                    isMove = false;
                }
            }
            else
            {
                if (go.transform.localPosition.x <= -10)
                {
                    isMove = false;
                }
                else
                {
                    go.transform.Translate(Vector3.left * Time.deltaTime * speed, Space.Self);
                    isMove = false;
                }
            }
         
        }
		
	}
}
