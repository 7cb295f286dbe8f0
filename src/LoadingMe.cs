/*
 * Loads the sFight scene with activation held back and eases a slider toward the load progress,
 * 0.01 per frame. Unity's progress stops at 0.9 until activation is allowed, so after that the
 * slider runs on to 1 before activation is enabled.
 */
using System.Collections;
using UnityEngine;

public class LoadingMe : MonoBehaviour
{
    public Texture2D[] animations;
    private AsyncOperation async;
    private int nowFram = 0;
    public UISlider slider;
    private float time;
    /// <summary>
    /// At 10, DrawAnimation advances one frame every 0.1 s and wraps to 0 after the last texture.
    /// </summary>
    private readonly float fps = 10; //播放速度

    private void Start()
    {
        slider.gameObject.SetActive(true);
        StartCoroutine(loadScene());
    }

    IEnumerator loadScene()
    {
        ABHleper.LoadLevel("sFight");
        float displayProgress = 0f;
        float toProgress = 0f;
        async.allowSceneActivation = false;

        while (async.progress < 0.9f)
        {
            toProgress = async.progress;
            while (displayProgress < toProgress)
            {
                displayProgress += 0.01f;
                slider.value = displayProgress;
                yield return new WaitForEndOfFrame();
            }
        }

        toProgress = 1f;
        while (displayProgress < toProgress)
        {
            displayProgress += 0.01f;
            slider.value = displayProgress;
            yield return new WaitForEndOfFrame();
        }

        async.allowSceneActivation = true;
    }

    private void OnGUI()
    {
    }


    private void DrawAnimation(Texture2D[] tex)
    {
       
        time += Time.deltaTime;
        if (time >= 1 / fps)
        {
            nowFram++;
            time = 0;
            if (nowFram >= tex.Length)
            {
                nowFram = 0;
            }
        }
    }

}
