/*
 * Manages two audio sources on a persistent scene object: one for click sounds and one for
 * background music. GetInstance finds the object named Prefab_AudioSingleton, keeps it across
 * scene loads and caches its component. PlayBGM loads a clip asynchronously and either plays it at
 * once on first entry or fades it in through AudioSourceVolume.
 */
using UnityEngine;
using System.Collections;

public class Singleton : MonoBehaviour {
    private static Singleton instance;
    public AudioSource audioSource;
    public AudioSource BGMScurce;
    private float bgmVolume=1f;
    public float BgmVolume
    {
        get { return bgmVolume; }
        set { bgmVolume = value; }
    }
    private static object _lock = new object();
    /// <summary>
    /// 由于是MonoBehaviour,所以无法直接new对象
    /// </summary>
    /// <returns></returns>
    public static Singleton GetInstance() {
        // The lookup runs only while the cache is empty; if the object is not found, null is
        // returned and the lookup runs again on the next call.
        if (instance == null) {
            lock (_lock)
            {
                Debug.LogError("Singleton inited");
                //尝试查找该对象
                GameObject swordsman = GameObject.Find("Prefab_AudioSingleton");
                DontDestroyOnLoad(swordsman);
                if(swordsman != null) {
                    instance = swordsman.GetComponent<Singleton>();
                } else {
                    Debug.LogError("not find audio");
                }			
            }
        }
        return instance;
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="name">加载资源的名字</param>
    /// <param name="loop">是否循环播放，默认循环播放</param>
    public void PlayBGM(string name,bool loop=true)
    {
        // Nothing happens when the name is empty or matches the current clip. The clip's name is
        // set to the requested name on load so this check works for later calls.
        if(string.IsNullOrEmpty(name) ||(BGMScurce!=null && BGMScurce.clip!=null && name==BGMScurce.clip.name) )
        {
            return;
        }
        // Both the global sound setting and UIManager.isAudioPlay must be on before a clip is
        // loaded.
        if(!Global.sound) return;
        if(UIManager.isAudioPlay)
        {
            GameTool.LoadAudio(name, (clip) =>
            {
                BGMScurce.clip = clip;
                BGMScurce.clip.name = name;
                BGMScurce.volume = BgmVolume;
                BGMScurce.loop = loop;
                BGMScurce.playOnAwake = false;
                if(UIManager.isFirstEnter) {
                    BGMScurce.Play();
                    UIManager.isFirstEnter = false;
                } else {
                    StartCoroutine(AudioSourceVolume(BGMScurce));
                }
            });
        }
    }

    private IEnumerator AudioSourceVolume(AudioSource audioSource) {
        

        // Volume rises by deltaTime × 0.5 each frame, so with BgmVolume 1 the fade takes about two
        // seconds before the volume is set exactly to BgmVolume.
        float initVolume = 0f;
        float preTime = 0.5f;
        if (!audioSource.isPlaying)
        {
            audioSource.Play();
        }
        while (true) {
            initVolume += Time.deltaTime*preTime;
            if (initVolume >= BgmVolume||initVolume<0) {
                audioSource.volume = BgmVolume;
                if (initVolume == 0) {
                    audioSource.Stop();
                }
                break;
            } else {
                audioSource.volume = initVolume;
                yield return 1;
            }
        }
     
    }
    /// <summary>
    /// 按钮音效开关
    /// </summary>
    /// <param name="isable"></param>
    public void ClickAudioAbled(bool isable)
    {
        // Passing true mutes the click sounds.
        audioSource.mute = isable;
    }
    /// <summary>
    /// 按钮音效 
    /// </summary>
    public void PlayOnClick()
    {
        if(audioSource!=null)
        {
            audioSource.Stop();
            audioSource.Play();
        }
    }
}
