/*
 * Button subclass that sets PlayerMove.isMove on the same object in each frame it is held. During
 * the new-player guide, the first press also sets isClick and advances the guide. is_click never
 * resets, so this happens once per instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerMoveButton : Button {

    private bool is_click;

    void Update()
    {
        if(IsPressed()){
            if (GuideControl.Instance.is_new && !is_click)
            {
                is_click = true;
                transform.GetComponent<PlayerMove>().isClick = true;
                GuideControl.Instance.ThirdStep();
            }
            transform.GetComponent<PlayerMove>().isMove = true;
        }
    }



}
