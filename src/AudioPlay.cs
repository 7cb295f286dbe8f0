/*
 * Manages sound effects as AudioSource components added to one persistent object, and passes
 * background-music and master volume on to other holders. GetInstance finds or instantiates that
 * object once and keeps it across scene loads. LoadEffectOnceWithAudioName loads a clip through a
 * callback, adds a new source for it and records it in audioList. IsPlaying, Stop and
 * UnLoadAudioName match entries by clip name, which the loader sets to the requested name, and
 * Update removes sources that have stopped playing. IsPlayRoleTalk blocks clips whose name
 * contains RoleTag and is switched by ChangeAudioSpeed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 声音节点.
/// </summary>
public struct AudioNode
{
    public AudioSource audioSource;
    public int volumeAdd;
    public float durationTime;

    /// <summary>
    /// Adds a new AudioSource to obj that does not start on its own; volumeAdd and durationTime are
    /// only stored here.
    /// </summary>
    public AudioNode(GameObject obj,AudioClip m_clip, float m_initVolume, int m_volumeAdd,float m_durationTime,bool isLoop)
    {
        audioSource =obj.AddComponent<AudioSource>();
        audioSource.playOnAwake = false;
        audioSource.volume = m_initVolume;
        audioSource.clip = m_clip;
        audioSource.loop = isLoop;
        volumeAdd = m_volumeAdd;
        durationTime = m_durationTime;
    }
}
public class AudioPlay : MonoBehaviour 
{
    private AudioSource auds;
    public bool isLoop = false;
	private bool audioMute = false;//声音开关
    // 变快的倍数
    public static float audioSpeed = 1;

	/// <summary>
	/// bgm的音乐开关设置
	/// </summary>
	private bool BGMMute=false;
    private static AudioPlay instance = null;
    /// <summary>
    /// Every effect source created by LoadEffectOnceWithAudioName; entries may already be
    /// destroyed, which is why the loops below check for null.
    /// </summary>
    List<AudioSource> audioList = new List<AudioSource>();
	private float totalVolue = 1;
	private float SEVolume = 1f;
	private float BGMVolume = 1f;



    /// <summary>
    /// 获取一个唯一实例
    /// </summary>
    /// <returns></returns>
    public static AudioPlay GetInstance()
    {
        // Resolves the singleton lazily: it reuses an existing object named Prefab_AudioControl or
        // instantiates the prefab, then renames it so a later Find matches, and marks it
        // DontDestroyOnLoad.
        if (instance == null)
        {
            GameObject ControlAudio = GameObject.Find("Prefab_AudioControl");
            if (ControlAudio == null)
            {
                ControlAudio = MonoBehaviour.Instantiate(GameTool.LoadPrefabByPath("UIPrefab/ServerSelect/Prefab_AudioControl")) as GameObject;
            }

            if (ControlAudio != null)
            {
                instance = ControlAudio.GetComponent<AudioPlay>();
                ControlAudio.name = "Prefab_AudioControl";
                GameObject.DontDestroyOnLoad(ControlAudio);
            }
        }

        return instance;
    }
    /// <summary>
    /// 设置音效音量
    /// </summary>
    /// <param name="v">V.</param>
	public void SetSEVolume(float v)
    {
        // The stored value applies to sources created later; the loop updates those already in
        // audioList.
        SEVolume = v;
        foreach (AudioSource source in audioList)
        {
            if (source != null)
            {
                source.volume = v;
            }
        }
    }
    /// <summary>
    /// 设置背景音音量
    /// </summary>
    /// <param name="v">V.</param>
	public void SetBGMVolume(float v)
    {
		BGMVolume = v;
        // Background music is held elsewhere, so the value is pushed to Singleton's BgmVolume and
        // its music source.
        Singleton.GetInstance().BgmVolume = v;
		Singleton.GetInstance().BGMScurce.volume = v;
	}

    /// <summary>
    /// 设置总的音量
    /// </summary>
    /// <param name="v">V.</param>
	public void SetTotalVolume(float v)
    {
		totalVolue = v;
		// AudioListener.volume scales every source in the scene, so it multiplies with the effect
		// and music volumes.
		AudioListener.volume = v;
	}




    /// <summary>
    /// 停止某一个声音播放
    /// </summary>
    /// <param name="str">声音名称  </param>
    public void Stop(string str)
    {
        // Matches by clip name. The stopped source is destroyed, and later loops skip it through
        // their null checks.
        foreach (AudioSource source in audioList)
        {
            if (source != null && source.clip != null && source.clip.name == str)
            {
                source.Stop();
                Destroy(source);
            }
        }
    }

    /// <summary>
    /// 加载音效并且播放，
    /// 但是只播放一次的声音，所以不建议循环播放的声音放入这里。
    /// </summary>
    /// <param name="name">音乐的名字</param>
    /// <param name="loop">是否循环播放</param>
	public bool LoadEffectOnceWithAudioName(string name, bool loop = false,float speed = 0)
    {
        // Returns false without loading when sound is globally off or the name is empty. A true
        // result only means a load was requested, because the clip arrives in the callback.
        if (!Global.soundEV || name.Equals(string.Empty))
        {
            return false;
        }
        // While IsPlayRoleTalk is false, any clip whose name contains RoleTag is refused.
        if (!IsPlayRoleTalk)
        {
            if (name.Contains("RoleTag"))
            {
                return false;
            }
        }

        if (UIManager.isAudioPlay)
        {
            // Runs when the clip is ready; a null clip is logged and nothing plays.
            GameTool.LoadAudio(name, delegate(AudioClip clip)
            {
                if (clip == null)
                {
                    Debug.LogError("load 声音为空  path:Audio/" + name);
                    return;
                }
                AudioSource asource = this.gameObject.AddComponent<AudioSource>();
                asource.playOnAwake = false;
                // Renaming the clip to the requested name is what lets IsPlaying, Stop and
                // UnLoadAudioName find it later.
                clip.name = name;
                asource.clip = clip;
                asource.volume = SEVolume;
                // A speed of 0 means the shared audioSpeed is used: speed 0 with audioSpeed 1
                // plays at normal pitch, while speed 1.5 plays at 1.5.
                asource.pitch = speed == 0 ? audioSpeed : speed;
                asource.loop = loop;
                asource.Play();
                audioList.Add(asource);
            });
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Skips loading when a source with this clip name is already in audioList.
    /// </summary>
    public void PlayNotRepeat(string name, bool loop = false)
    {
        if (!IsPlaying(name))
        {
            LoadEffectOnceWithAudioName(name, loop);
        }
    }

    public bool IsPlaying(string name)
    {
        foreach (AudioSource source in audioList)
        {
            if (source != null && source.clip != null && source.clip.name == name)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 卸载音乐
    /// </summary>
    /// <param name="name">音乐的名字</param>

    public void UnLoadAudioName(string name)
    {
        // After a removal, i steps back so the element that shifts into slot i is not skipped.
        for (int i = 0; i < audioList.Count; i++) 
        {
			AudioSource tarAS=audioList[i];
			if(tarAS && tarAS.clip.name==name)
			{
				audioList.Remove(tarAS);
				Destroy(tarAS);
				i--;
			}
		}
    }
    #region 加速

    public void ChangeAudioSpeed(float f)
    {
        // Only an exact factor of 1 re-enables role-talk clips, and any other value disables them;
        // the factor itself is not stored.
        if (f == 1)
        {
            IsPlayRoleTalk = true;
        }
        else
        {
            IsPlayRoleTalk = false;
        }
    }

    public void ResetAudioSpeed()
    {
        ChangeAudioSpeed(1);
        IsPlayRoleTalk = true;
    }

    public bool  IsPlayRoleTalk = true;

#endregion

    public void SetAudioPoolSpeed(float f)
    {
        for (int i = 0; i < audioList.Count; i++) 
        {
			AudioSource tarAS=audioList[i];
			if(tarAS)
			{
                // Only sources that are not currently playing receive the new pitch.
                if (!tarAS.isPlaying)
                {
                    tarAS.pitch =f;
                }
			}
		}
    }


    #region 声音相关
    public bool GetSoundMuteState()
    {
        // Returns true when the listener is not paused, meaning sound is on; this is the inverse
        // of getSoundPauseState.
        return !AudioListener.pause;
    }
    public void setSoundMute()
    {
        // Each call flips the pause state of all audio through the listener.
        AudioListener.pause = !AudioListener.pause;
    }
    //得到当前声音
    public bool getSoundPauseState()
    {
        return AudioListener.pause;
    }
    /// <summary>
    /// 设置声音大小
    /// </summary>
    /// <param name="_volume"></param>
    public void setSoundVolume(float _volume)
    {
        // Applies one value to both effects and background music and leaves the master volume
        // unchanged.
        SetSEVolume(_volume);
        SetBGMVolume(_volume);
    }
    #endregion

    void Update()
    {
        // Cleanup is skipped while sound is globally off, so finished sources stay in the list
        // until sound is turned back on.
        if (!Global.soundEV)
        {
            return;
        }
        for (int i = 0; i < audioList.Count; i++) 
        {
			AudioSource tarAS=audioList[i];
			if(tarAS && !tarAS.isPlaying)
			{
				audioList.Remove(tarAS);
				Destroy(tarAS);
			}
		}
	}
}
