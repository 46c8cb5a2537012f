/*
 * Scene entry point: Awake initialises the audio and sprite views before any Start runs, so their
 * registrations exist when Start sends a stat event and builds the reward box data.
 */
using UnityEngine;

public class GameMain : MonoBehaviour
{
    public AudioView audioView;
    public SpriteView spriteView;


    void Awake(){
        audioView.Init();
        spriteView.Init();
    }

    void Start()
    {

        AdControl.Instance.saveAppStaticCum(GameData.Instance.YouMeng_25625);
        //初始化奖励盒子数据
        RewardManager.Instance.InitBox();
    }


}
