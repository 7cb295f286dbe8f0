// Stand-ins for NGUI's input controls: UIToggle (value, groups, onChange, toggled by a click),
// UIToggledObjects (objects shown and hidden with a toggle), UIInput (value, default text, onChange,
// onSubmit, selection), UIProgressBar with UISlider and UIScrollBar (a value from 0 to 1 and
// onChange), and UIPopupList (items, a chosen value, the drop-down list a click opens, and the
// modified NGUI's OnCloseChild).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class UIToggle : MonoBehaviour
{
    private static readonly List<UIToggle> list = new List<UIToggle>();

    /// <summary>The toggle whose onChange is running.</summary>
    public static UIToggle current;

    /// <summary>Toggles of the same group other than 0 are exclusive: turning one on turns the others off.</summary>
    public int group;

    /// <summary>The widget shown while the toggle is on.</summary>
    public UIWidget activeSprite;

    public bool startsActive;
    public bool optionCanBeNone;

    [NonSerialized] public List<EventDelegate> onChange = new List<EventDelegate>();

    [NonSerialized] private bool mIsActive = true;
    [NonSerialized] private bool mStarted;

    /// <summary>
    /// On or off. Before the toggle starts this is startsActive. In a group, a toggle is not turned
    /// off directly (another one is turned on instead) unless optionCanBeNone.
    /// </summary>
    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value || optionCanBeNone) Set(value);
        }
    }

    private bool isColliderEnabled
    {
        get
        {
            Collider c = NGUIShared.Get<Collider>(gameObject);
            return c == null || c.enabled;
        }
    }

    private void OnEnable()
    {
        if (!list.Contains(this)) list.Add(this);
    }

    private void OnDisable() { list.Remove(this); }

    /// <summary>Takes the starting state, which runs onChange once.</summary>
    private void Start()
    {
        if (mStarted) return;
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive);
    }

    private void OnClick()
    {
        if (enabled && isColliderEnabled) value = !value;
    }

    /// <summary>Sets the state; a change turns the group's other toggles off (when on), shows or hides activeSprite and runs onChange.</summary>
    public void Set(bool state)
    {
        if (!mStarted)
        {
            mIsActive = state;
            startsActive = state;
            if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
            return;
        }
        if (mIsActive == state) return;
        if (group != 0 && state)
        {
            foreach (UIToggle other in list.ToList())
            {
                if (other != this && other != null && other.group == group) other.Set(false);
            }
        }
        mIsActive = state;
        if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
        if (current != null) return;
        current = this;
        try
        {
            EventDelegate.Execute(onChange);
        }
        finally
        {
            current = null;
        }
    }
}

/// <summary>Shows the activate objects and hides the deactivate ones while the toggle on its object is on, and the reverse while it is off.</summary>
public partial class UIToggledObjects : MonoBehaviour
{
    public List<GameObject> activate = new List<GameObject>();
    public List<GameObject> deactivate = new List<GameObject>();

    private void Awake()
    {
        UIToggle toggle = GetComponent<UIToggle>();
        EventDelegate.Add(toggle.onChange, Toggle);
    }

    public void Toggle()
    {
        bool val = UIToggle.current.value;
        if (!enabled) return;
        if (activate != null)
        {
            foreach (GameObject go in activate) NGUITools.SetActive(go, val);
        }
        if (deactivate != null)
        {
            foreach (GameObject go in deactivate) NGUITools.SetActive(go, !val);
        }
    }
}

public partial class UIInput : MonoBehaviour
{
    /// <summary>The input whose onChange or onSubmit is running.</summary>
    public static UIInput current;

    /// <summary>The input that has the focus.</summary>
    public static UIInput selection;

    /// <summary>The label that shows the value (or the default text while the value is empty).</summary>
    public UILabel label;

    [NonSerialized] public List<EventDelegate> onSubmit = new List<EventDelegate>();
    [NonSerialized] public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected string mValue = string.Empty;
    [SerializeField] protected string mDefaultText = string.Empty;
    [NonSerialized] private bool mDoInit = true;

    /// <summary>The text shown while the value is empty: the label's text when the input starts.</summary>
    public string defaultText
    {
        get
        {
            Init();
            return mDefaultText;
        }
        set
        {
            Init();
            mDefaultText = value ?? string.Empty;
            UpdateLabel();
        }
    }

    /// <summary>The text typed in; a change shows it on the label and runs onChange.</summary>
    public string value
    {
        get
        {
            Init();
            return mValue;
        }
        set
        {
            Init();
            string v = value ?? string.Empty;
            if (mValue == v) return;
            mValue = v;
            UpdateLabel();
            if (!EventDelegate.IsValid(onChange)) return;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = null;
            }
        }
    }

    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (value) UICamera.selectedObject = gameObject;
            else if (isSelected) UICamera.selectedObject = null;
        }
    }

    private void Start() { Init(); }

    protected void Init()
    {
        if (!mDoInit || label == null) return;
        mDoInit = false;
        mDefaultText = label.text;
        if (!string.IsNullOrEmpty(mValue)) UpdateLabel();
    }

    /// <summary>Shows the value on the label, or the default text while the value is empty.</summary>
    public void UpdateLabel()
    {
        if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
    }

    /// <summary>Runs onSubmit with current set to this input, when it is active.</summary>
    public void Submit()
    {
        if (!NGUITools.GetActive(this) || current != null) return;
        current = this;
        try
        {
            EventDelegate.Execute(onSubmit);
        }
        finally
        {
            current = null;
        }
    }

    protected virtual void OnSelect(bool isSelected)
    {
        Init();
        if (isSelected)
        {
            selection = this;
            return;
        }
        if (selection == this) selection = null;
        UpdateLabel();
    }
}

public partial class UIProgressBar : MonoBehaviour
{
    /// <summary>The bar whose onChange is running.</summary>
    public static UIProgressBar current;

    [NonSerialized] public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected UIWidget mFG;
    [SerializeField] protected float mValue = 1f;

    /// <summary>The widget that shows the filled part.</summary>
    public UIWidget foregroundWidget
    {
        get { return mFG; }
        set
        {
            mFG = value;
            ForceUpdate();
        }
    }

    /// <summary>From 0 to 1; a change shows on the foreground and runs onChange while the bar is active.</summary>
    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            ForceUpdate();
            if (current != null || !NGUITools.GetActive(this) || !EventDelegate.IsValid(onChange)) return;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = null;
            }
        }
    }

    /// <summary>A filled sprite shows the value as its fill amount, another widget as the share of it drawn from the left.</summary>
    public virtual void ForceUpdate()
    {
        if (mFG == null) return;
        var sprite = mFG as UIBasicSprite;
        if (sprite != null && sprite.type == UIBasicSprite.Type.Filled) sprite.fillAmount = mValue;
        else mFG.drawRegion = new Vector4(0f, 0f, mValue, 1f);
    }
}

public partial class UISlider : UIProgressBar
{
}

public partial class UIScrollBar : UIProgressBar
{
}

/// <summary>
/// A list of texts to choose from. A click opens the drop-down list, an object named
/// "Drop-down List" beside the popup with a child (and label) per item; a click on an item
/// chooses it, and the list closes.
/// </summary>
public partial class UIPopupList : MonoBehaviour
{
    /// <summary>The popup whose onChange is running.</summary>
    public static UIPopupList current;

    public List<string> items = new List<string>();

    [NonSerialized] public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>(Modified NGUI.) Called when the drop-down list closes.</summary>
    [NonSerialized] public Action OnCloseChild;

    [SerializeField] private string mSelectedItem;
    [NonSerialized] private GameObject mChild;

    /// <summary>The chosen item; a change runs onChange.</summary>
    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value) return;
            mSelectedItem = value;
            if (current != null) return;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = null;
            }
        }
    }

    public bool isOpen { get { return mChild != null; } }

    public void AddItem(string text) { items.Add(text); }

    public void Clear() { items.Clear(); }

    private void OnClick()
    {
        if (isOpen) Close();
        else Show();
    }

    public void Show()
    {
        if (isOpen || !NGUITools.GetActive(this) || items.Count == 0) return;
        GameObject holder = transform.parent != null ? transform.parent.gameObject : gameObject;
        mChild = NGUITools.AddChild(holder);
        mChild.name = "Drop-down List";
        foreach (string item in items)
        {
            GameObject entry = NGUITools.AddChild(mChild);
            entry.name = item;
            entry.AddComponent<UILabel>().text = item;
            string chosen = item;
            UIEventListener.Get(entry).onClick = go =>
            {
                value = chosen;
                Close();
            };
        }
    }

    public void Close()
    {
        if (!isOpen) return;
        NGUITools.Destroy(mChild);
        mChild = null;
        if (OnCloseChild != null) OnCloseChild();
    }
}
