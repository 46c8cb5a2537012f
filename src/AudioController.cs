/*
 * Holds the scene's AudioView, which AudioView.Init registers through Init, and forwards play and
 * stop requests to it. Init must have run first, since audioView starts null. The stop methods
 * clear the AudioModel flags that AudioView checks before playing. The "AudioSource" PlayerPrefs
 * key persists the effect on or off choice that AudioView.Init restores.
 */
using UnityEngine;

public class AudioController
{
    //单例
    private static AudioController _instance;
    public static AudioController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AudioController();
            }
            return _instance;
        }
    }

    private static AudioView audioView;

    // 初始化
    public static void Init(AudioView value)
    {
        audioView = value;
    }

    #region 声音播放基本功能
    public void PlayAudioByName(string name, float sound_volume = 1.0f)
    {
        // Any effect played marks effects as on for the next launch, although the AudioModel flag
        // itself is not set here.
        PlayerPrefs.SetString("AudioSource", "开启");
        audioView.PlayAudioByName(name, sound_volume);
    }
    public void PlayMusicByName(string name, float sound_volume = 1.0f)
    {
        audioView.PlayMusicByName(name, sound_volume);
    }
    public void StopSource()
    {
        // Once false, AudioView.PlayAudio returns early until the flag is set true again.
        AudioModel.Instance.AudioState = false;
        PlayerPrefs.SetString("AudioSource", "关闭");
        audioView.StopSource();
    }

    public void StopMusic()
    {
        AudioModel.Instance.MusicState = false;
        audioView.StopMusic();
    }
    #endregion

}
