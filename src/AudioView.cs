/*
 * Owns two serialized AudioSource components, one for effects and one for background music, and
 * loads clips by name from Resources/Sounds. Init registers with AudioController and restores the
 * effect state saved in PlayerPrefs. Each play method checks its AudioModel flag first, so a
 * stopped channel stays silent until the flag is set again.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioView : MonoBehaviour {
    [SerializeField]
    private AudioSource audioSource_audio;   //音效
    [SerializeField]
    private AudioSource audioSource_music;   //背景音乐

    // 界面开启时初始化
    public void Init()
    {
        //注册为监听者
        AudioController.Init(this);
        //播放背景音乐
        string state = PlayerPrefs.GetString("AudioSource");
        // The bgm clip plays on the effect source here, so it follows the effect flag, not the
        // music flag. A missing or unknown stored value takes the last branch and acts like "开启".
        if (state == "开启")
        {
            AudioModel.Instance.AudioState = true;
            PlayAudioByName(AudioTags.Bgm, 1.0f);
        }
        else if(state=="关闭")
        {
            AudioModel.Instance.AudioState = false;
            StopSource();
        }
        else
        {
            AudioModel.Instance.AudioState = true;
            PlayAudioByName(AudioTags.Bgm, 1.0f);
        }
        
        
    }

    // 播放音效
    public void PlayAudio(AudioClip ac, float sound_volume)
    {
        if (!AudioModel.Instance.AudioState)
        {
            return;
        }
        audioSource_audio.clip = ac;
        audioSource_audio.Play();
        // Playing begins before the volume is set; both apply to the same source.
        audioSource_audio.volume = sound_volume;
    }
    // 播放音效
    public void PlayAudioByName(string name, float sound_volume)
    {
        // Resources.Load returns null for a name with no matching clip.
        AudioClip ac = Resources.Load<AudioClip>("Sounds/" + name);
        PlayAudio(ac, sound_volume);
    }

    public void PlayMusic(AudioClip ac, float sound_volume)
    {
        if (!AudioModel.Instance.MusicState)
        {
            return;
        }
        // The current track is stopped before its clip is replaced.
        if (audioSource_music.isPlaying)
        {
            audioSource_music.Stop();
        }
        audioSource_music.clip = ac;
        audioSource_music.Play();
        audioSource_music.volume = sound_volume;
    }
    // 播放音乐
    public void PlayMusicByName(string name, float sound_volume)
    {
        AudioClip ac = Resources.Load<AudioClip>("Sounds/" + name);
        PlayMusic(ac, sound_volume);
    }

    public void StopSource()
    {
        if (audioSource_audio.isPlaying)
        {
            audioSource_audio.Stop();
        }
    }
    public void StopMusic()
    {
        if (audioSource_music.isPlaying)
        {
            audioSource_music.Stop();
        }
    }

}
