/*
 * Keeps the camera at a fixed offset from the player during play, then eases it back to a stored
 * pose when a round ends and hands control to the home UI and the guide. Start records the offset
 * once. LateUpdate runs after the frame's movement and re-applies that offset according to the
 * shared Contants game and play states.
 */
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// 相机跟随脚本
/// </summary>
public class CameraFollow : MonoBehaviour
{

    private static CameraFollow _instance;
    public static CameraFollow Instance
    {
        get
        {
            // The scene search runs on first access and its result is cached. While no
            // CameraFollow exists the field stays null, so the search repeats on every access.
            if (null == _instance)
            {

                _instance = FindObjectOfType(typeof(CameraFollow)) as CameraFollow;
            }

            return _instance;
        }
    }

    public Transform player;//人物位置

    public float smooth=3; //相机运动平滑程度

    private Vector3 offestPositiion;//相机和目标物体的固定位置差

    private Vector3 last_camera_pos;

    private Vector3 last_player_pos;

    float timer = 0;

    // Use this for initialization
    void Start()
    {
        // The offset is taken once from the scene layout, so player must be assigned before Start
        // runs. Every follow step below adds this offset back to the player's position.
        offestPositiion = transform.position - player.position;//获取位置差，保证恒定值  
        last_camera_pos = transform.position;//投掷结束后相机回到的位置
    }

    //相机总是在物体边
    private void LateUpdate()
    {
        // This check and the play-state checks below are separate ifs, so both can move the camera
        // in the same frame.
        if (Contants.GAME_STATE == Game_State.Begin)//主页状态移动
        {
            // Vector3 == compares within a small tolerance. A camera still resting at its initial
            // spot gets the initial rotation and skips all following for this frame.
            if (this.transform.position == Contants.CAMERA_INIT_POS)
            {
                this.transform.rotation = Quaternion.Euler(Contants.CAMERA_INIT_ROTATION);
                return;
            }
            transform.position = offestPositiion + player.position;
        }


        if (Contants.PLAY_STATE == Play_State.Flying)
        {
            // This returns early only when the camera already sits at the last recorded pose.
            // Otherwise both branches snap to the offset and store that pose as the point End
            // eases back to.
            if (player.position == last_player_pos)
            {
                if (last_camera_pos == transform.position)
                {
                    return;
                }
                transform.position = offestPositiion + player.position;
                last_camera_pos = transform.position;
            }
            else
            {
                transform.position = offestPositiion + player.position;
                last_camera_pos = transform.position;
            }
        }
        else if (Contants.PLAY_STATE == Play_State.Play)
        {
            transform.position = offestPositiion + player.position;//保证相机在物体后面
            transform.LookAt(player);
        }
        else if (Contants.PLAY_STATE == Play_State.End)
        {
            timer += Time.deltaTime;
            // The blend factor is Time.deltaTime * smooth. At 60 fps with smooth 3 it is 0.05, so
            // each frame closes 5% of the remaining gap.
            transform.position = Vector3.Lerp(transform.position, last_camera_pos, Time.deltaTime * smooth);
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(Contants.CAMERA_INIT_ROTATION), Time.deltaTime * smooth);
            // After 1.5 seconds of easing, the state moves to Wait, which stops this branch from
            // running. The timer is reset so the next End starts from zero.
            if (timer >= 1.5)
            {
                Contants.PLAY_STATE = Play_State.Wait;
                //主页动
                MainUiControl.Instance.ShowOrHideSphereGuide(true);
                MainUiControl.Instance.ShowOrHideMoveBtn();
                // The two guide checks are independent, so FourthStep can run twice in one frame
                // when both hold.
                if (GameData.Instance.user_data.Data.Tili == 10)
                {
                    GuideControl.Instance.FourthStep();
                }

                //新手引导
                if (GuideControl.Instance.is_new && GuideControl.Instance.step_index == 5)
                {
                    GuideControl.Instance.FourthStep();
                }
                timer = 0;
            }
        }

    }
}
