/*
 * MonoBehaviour for the loading screen: a progress bar with a moving glow effect, plus tip text.
 * Progress comes from SetValue or BarValue, or from ProgressIndicator, which is polled every
 * LateUpdate when set. Tips are read once into a static array that all instances share, and a
 * random tip shows every 3 s unless TipsText was set. While enabled, the panel sets
 * UserInstance.instance.isLoading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoadingPanel : MonoBehaviour
{
    public UIPanel loadingPanel;
    public UILabel label_tips;
    public UISlider slider;
    public GameObject silderEffect;
    public GameObject bottom;
    public UILabel left_tips;
    public UILabel left_tips2;
    public UITexture loadingBg;
    private string tipsText;
    private bool isUseTips = false;
    static string[] strTips;
    public Func<float> ProgressIndicator;
    public string TipsText
    {
        get { return tipsText; }
        set
        {
            label_tips.text = value;
            tipsText = value;
            isUseTips = true;
        }
    }
    public int baseOffset = -290;
    static Vector3 defaultPos = Vector3.one;
    /// <summary>
    /// The value is clamped to [0,1]. The glow x is baseOffset + 578*value, e.g. 0.5 gives -290 +
    /// 289 = -1. Vector3.one marks the position as not yet captured; the static defaultPos keeps
    /// the first y and z.
    /// </summary>
    public float BarValue {
        get { return slider.value; }
        set {
            value = Mathf.Min(value, 1);
            value = Mathf.Max(value, 0);
            if (defaultPos == Vector3.one)
            {
                defaultPos = silderEffect.transform.localPosition;
            }
            var widgetValue = 578 * value;
            var posX = baseOffset + widgetValue;
            defaultPos = new Vector3(posX, defaultPos.y, defaultPos.z);
            silderEffect.transform.localPosition = defaultPos;
            slider.value = value;
        }
    }
    void Start()
    {
        // A bar still at 0 starts at 0.02.
        if (BarValue == 0)
        {
            SetValue(0.02f);
        }
        UserInstance.instance.isLoading = true;

        if (strTips == null || strTips.Length <= 0)
        {
            string str = DbUtil.LoadText("tips.txt");
            // Splitting on the chars '\r' and '\n' leaves an empty piece between them, e.g.
            // "a\r\nb" gives "a", "", "b". The loop drops the empties.
            strTips = str.Split("\r\n".ToCharArray());
            List<string> temp = new List<string>();
            foreach(var one in strTips)
            {
                if (!string.IsNullOrEmpty(one))
                {
                    temp.Add(one);
                }
            }
            strTips = temp.ToArray();
        }

        if (!isUseTips)
        {
            // Runs at once and then every 3 s; OnDestroy cancels it.
            InvokeRepeating("UpdateTips", 0f, 3.0F);
        }
    }

    void OnEnable()
    {
        UserInstance.instance.isLoading = true;
    }
    void OnDisable()
    {
        UserInstance.instance.isLoading = false;
    }
    public void SetValue(float v)
    {
        BarValue = v;
    }

    void LateUpdate()
    {
        if (ProgressIndicator != null)
        {
            SetValue(ProgressIndicator());
        }
    }

    void UpdateTips()
    {
        if (isUseTips)
        {
            return;
        }
        string text = string.Empty;
        if (strTips != null && strTips.Length > 0)
        {
            // The int Random.Range excludes its maximum, so index stays within 0 to Length-1.
            int index = UnityEngine.Random.Range(0, strTips.Length);
            text = strTips[index];
        }
        if(label_tips != null)
        {
            label_tips.text = text;
        }
    }

    void OnDestroy()
    {
        CancelInvoke("UpdateTips");
    }
}
