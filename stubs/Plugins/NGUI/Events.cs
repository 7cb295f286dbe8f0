// Stand-ins for NGUI's events: EventDelegate (callbacks in lists, executed in order), UICamera (the
// touch being processed, the hovered and selected objects, Notify), UIEventListener (delegates
// called from the messages UICamera sends), UIButtonColor and UIButton (state sprites, onClick, the
// modified NGUI's red point and click sound name), UIDragDropItem and UIDragScrollView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public partial class EventDelegate
{
    public delegate void Callback();

    [NonSerialized] private Callback mCallback;

    /// <summary>When set, the delegate is removed from its list after it has run once.</summary>
    public bool oneShot;

    public EventDelegate() { }

    public EventDelegate(Callback call) { Set(call); }

    /// <summary>False without a callback, or when the callback's script has been destroyed.</summary>
    public bool isValid
    {
        get
        {
            if (mCallback == null) return false;
            var target = mCallback.Target as UnityEngine.Object;
            return ReferenceEquals(target, null) || target != null;
        }
    }

    public void Set(Callback call) { mCallback = call; }

    public void Clear() { mCallback = null; }

    public bool Execute()
    {
        if (!isValid) return false;
        mCallback();
        return true;
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(this, obj)) return true;
        var other = obj as EventDelegate;
        if (other != null) return mCallback != null && mCallback.Equals(other.mCallback);
        var call = obj as Callback;
        return call != null && mCallback != null && mCallback.Equals(call);
    }

    public override int GetHashCode() { return mCallback == null ? 0 : mCallback.GetHashCode(); }

    /// <summary>Runs each delegate of the list in order; one-shot delegates leave the list. An exception is logged and the rest still run.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count;)
        {
            EventDelegate del = list[i];
            if (del != null)
            {
                try
                {
                    del.Execute();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                if (i >= list.Count) break;
                if (list[i] != del) continue;
                if (del.oneShot)
                {
                    list.RemoveAt(i);
                    continue;
                }
            }
            i++;
        }
    }

    public static bool IsValid(List<EventDelegate> list) { return list != null && list.Any(d => d != null && d.isValid); }

    /// <summary>Makes the callback the list's only delegate.</summary>
    public static EventDelegate Set(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return null;
        var del = new EventDelegate(callback);
        list.Clear();
        list.Add(del);
        return del;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

    /// <summary>Adds the callback unless the list already holds it; returns the list's delegate for it.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
    {
        if (list == null) return null;
        EventDelegate existing = list.FirstOrDefault(d => d != null && d.Equals(callback));
        if (existing != null) return existing;
        var del = new EventDelegate(callback) { oneShot = oneShot };
        list.Add(del);
        return del;
    }

    public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev != null && ev.oneShot); }

    public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
    {
        if (list == null || ev == null || list.Any(d => d != null && d.Equals(ev))) return;
        list.Add(new EventDelegate(ev.mCallback) { oneShot = oneShot });
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        int i = list.FindIndex(d => d != null && d.Equals(callback));
        if (i < 0) return false;
        list.RemoveAt(i);
        return true;
    }

    public static bool Remove(List<EventDelegate> list, EventDelegate ev)
    {
        if (list == null) return false;
        int i = list.FindIndex(d => d != null && d.Equals(ev));
        if (i < 0) return false;
        list.RemoveAt(i);
        return true;
    }
}

[RequireComponent(typeof(Camera))]
public partial class UICamera : MonoBehaviour
{
    /// <summary>A touch (or the mouse) and the objects it is over, pressing and dragging.</summary>
    public partial class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public GameObject last;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;

        public bool isOverUI { get { return current != null; } }
    }

    private static readonly List<UICamera> cameras = new List<UICamera>();
    private static GameObject mHover;
    private static GameObject mSelected;
    private static int mNotifying;

    /// <summary>The UI camera whose event is being processed.</summary>
    public static UICamera current;

    /// <summary>The touch whose event is being processed; null between events.</summary>
    public static MouseOrTouch currentTouch;

    public Camera cachedCamera { get { return GetComponent<Camera>(); } }

    /// <summary>The camera of the scene's first UI camera (the one drawn last), or null.</summary>
    public static Camera mainCamera
    {
        get
        {
            UICamera first = cameras.Where(c => c != null).OrderByDescending(c => c.cachedCamera != null ? c.cachedCamera.depth : 0f).FirstOrDefault();
            return first != null ? first.cachedCamera : null;
        }
    }

    /// <summary>True while the touch being processed, or else the hovered object, is on the UI.</summary>
    public static bool isOverUI
    {
        get
        {
            if (currentTouch != null) return currentTouch.isOverUI;
            return hoveredObject != null;
        }
    }

    /// <summary>The object under the touch or the mouse; setting it sends OnHover to the old and the new one.</summary>
    public static GameObject hoveredObject
    {
        get
        {
            if (mHover != null && mHover.activeInHierarchy) return mHover;
            if (currentTouch != null && currentTouch.current != null) return currentTouch.current;
            return null;
        }
        set
        {
            if (mHover == value) return;
            GameObject old = mHover;
            mHover = value;
            if (old != null) Notify(old, "OnHover", false);
            if (value != null) Notify(value, "OnHover", true);
        }
    }

    /// <summary>The object with the input focus; setting it sends OnSelect to the old and the new one.</summary>
    public static GameObject selectedObject
    {
        get { return mSelected != null && mSelected.activeInHierarchy ? mSelected : null; }
        set
        {
            if (mSelected == value) return;
            GameObject old = mSelected;
            mSelected = value;
            if (old != null) Notify(old, "OnSelect", false);
            if (value != null) Notify(value, "OnSelect", true);
        }
    }

    /// <summary>Sends the message to the scripts of an active object, as NGUI delivers its events.</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy || mNotifying > 10) return;
        mNotifying++;
        try
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
        finally
        {
            mNotifying--;
        }
    }

    private void Awake()
    {
        if (!cameras.Contains(this)) cameras.Add(this);
    }

    private void OnDestroy() { cameras.Remove(this); }
}

public partial class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public delegate void BoolDelegate(GameObject go, bool state);

    public delegate void FloatDelegate(GameObject go, float delta);

    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public delegate void ObjectDelegate(GameObject go, GameObject obj);

    public delegate void KeyCodeDelegate(GameObject go, KeyCode key);

    // Unity keeps none of these in a copy of the object: a clone starts without listeners.
    [NonSerialized] public object parameter;
    [NonSerialized] public VoidDelegate onSubmit;
    [NonSerialized] public VoidDelegate onClick;
    [NonSerialized] public VoidDelegate onDoubleClick;
    [NonSerialized] public BoolDelegate onHover;
    [NonSerialized] public BoolDelegate onPress;
    [NonSerialized] public BoolDelegate onSelect;
    [NonSerialized] public FloatDelegate onScroll;
    [NonSerialized] public VoidDelegate onDragStart;
    [NonSerialized] public VectorDelegate onDrag;
    [NonSerialized] public VoidDelegate onDragOver;
    [NonSerialized] public VoidDelegate onDragOut;
    [NonSerialized] public VoidDelegate onDragEnd;
    [NonSerialized] public ObjectDelegate onDrop;
    [NonSerialized] public KeyCodeDelegate onKey;
    [NonSerialized] public BoolDelegate onTooltip;

    /// <summary>A listener answers while its object's collider, if it has one, is enabled.</summary>
    private bool isColliderEnabled
    {
        get
        {
            Collider c = NGUIShared.Get<Collider>(gameObject);
            return c == null || c.enabled;
        }
    }

    private void OnSubmit() { if (isColliderEnabled && onSubmit != null) onSubmit(gameObject); }

    private void OnClick() { if (isColliderEnabled && onClick != null) onClick(gameObject); }

    private void OnDoubleClick() { if (isColliderEnabled && onDoubleClick != null) onDoubleClick(gameObject); }

    private void OnHover(bool isOver) { if (isColliderEnabled && onHover != null) onHover(gameObject, isOver); }

    private void OnPress(bool isPressed) { if (isColliderEnabled && onPress != null) onPress(gameObject, isPressed); }

    private void OnSelect(bool selected) { if (isColliderEnabled && onSelect != null) onSelect(gameObject, selected); }

    private void OnScroll(float delta) { if (isColliderEnabled && onScroll != null) onScroll(gameObject, delta); }

    private void OnDragStart() { if (onDragStart != null) onDragStart(gameObject); }

    private void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

    private void OnDragOver() { if (isColliderEnabled && onDragOver != null) onDragOver(gameObject); }

    private void OnDragOut() { if (isColliderEnabled && onDragOut != null) onDragOut(gameObject); }

    private void OnDragEnd() { if (onDragEnd != null) onDragEnd(gameObject); }

    private void OnDrop(GameObject go) { if (isColliderEnabled && onDrop != null) onDrop(gameObject, go); }

    private void OnKey(KeyCode key) { if (isColliderEnabled && onKey != null) onKey(gameObject, key); }

    private void OnTooltip(bool show) { if (isColliderEnabled && onTooltip != null) onTooltip(gameObject, show); }

    /// <summary>The object's listener, added when it has none.</summary>
    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

/// <summary>
/// A button's states (normal, hover, pressed, disabled) following the touch. NGUI tints the target
/// widget per state; the stand-in draws nothing and keeps the colours unchanged.
/// </summary>
public partial class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }

    [SerializeField] private Color mDefaultColor = Color.white;
    [NonSerialized] private bool mInitDone;
    [NonSerialized] private State mState = State.Normal;

    /// <summary>The colour of the normal state, taken from the widget when the button starts.</summary>
    public Color defaultColor
    {
        get
        {
            Init();
            return mDefaultColor;
        }
        set
        {
            Init();
            mDefaultColor = value;
        }
    }

    public State state
    {
        get { return mState; }
        set { SetState(value, false); }
    }

    public virtual bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }

    protected virtual void Awake() { Init(); }

    protected void Init()
    {
        if (!mInitDone) OnInit();
    }

    protected virtual void OnInit()
    {
        mInitDone = true;
        UIWidget widget = NGUIShared.Get<UIWidget>(gameObject);
        if (widget != null) mDefaultColor = widget.color;
    }

    protected virtual void OnDisable()
    {
        if (mInitDone && mState != State.Normal) SetState(State.Normal, true);
    }

    protected virtual void OnHover(bool isOver)
    {
        if (isEnabled) SetState(isOver ? State.Hover : State.Normal, false);
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false);
    }

    protected virtual void OnDragOver()
    {
        if (isEnabled && UICamera.currentTouch != null && UICamera.currentTouch.pressed == gameObject) SetState(State.Pressed, false);
    }

    protected virtual void OnDragOut()
    {
        if (isEnabled) SetState(State.Normal, false);
    }

    public virtual void SetState(State state, bool instant)
    {
        Init();
        mState = state;
    }
}

public partial class UIButton : UIButtonColor
{
    /// <summary>The button whose onClick is running.</summary>
    public static UIButton current;

    [SerializeField] private string mNormalSprite = string.Empty;
    public string hoverSprite;
    public string pressedSprite;
    public string disabledSprite;

    /// <summary>(Modified NGUI.) The sound of the click; the stand-in plays none.</summary>
    public string musicName;

    [NonSerialized] public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>The sprite the state sprites are shown on: the one on the button's object.</summary>
    private UISprite sprite { get { return NGUIShared.Get<UISprite>(gameObject); } }

    /// <summary>
    /// Enabled while the script is and its collider, if any, is enabled. (NGUI disables a button
    /// without a collider; the stand-in's objects have no colliders from prefabs, so the script's
    /// state decides.)
    /// </summary>
    public override bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider c = NGUIShared.Get<Collider>(gameObject);
            return c == null || c.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            Collider c = NGUIShared.Get<Collider>(gameObject);
            if (c != null) c.enabled = value;
            else enabled = value;
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    /// <summary>The sprite of the normal state; setting it shows it when the button is in that state.</summary>
    public string normalSprite
    {
        get
        {
            Init();
            return mNormalSprite;
        }
        set
        {
            mNormalSprite = value;
            if (state == State.Normal) SetSprite(value);
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        UISprite s = sprite;
        if (s != null && string.IsNullOrEmpty(mNormalSprite)) mNormalSprite = s.spriteName;
    }

    protected virtual void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = null;
        }
    }

    public override void SetState(State state, bool instant)
    {
        base.SetState(state, instant);
        switch (state)
        {
            case State.Normal: SetSprite(mNormalSprite); break;
            case State.Hover: SetSprite(string.IsNullOrEmpty(hoverSprite) ? mNormalSprite : hoverSprite); break;
            case State.Pressed: SetSprite(pressedSprite); break;
            case State.Disabled: SetSprite(disabledSprite); break;
        }
    }

    private void SetSprite(string spriteName)
    {
        UISprite s = sprite;
        if (s != null && !string.IsNullOrEmpty(spriteName)) s.spriteName = spriteName;
    }

    /// <summary>(Modified NGUI.) Shows or hides the button's red dot, its child named "RedPoint".</summary>
    public void SetRedPoint(bool show)
    {
        Transform redPoint = transform.Find("RedPoint");
        if (redPoint != null) redPoint.gameObject.SetActive(show);
    }
}

/// <summary>An item that can be dragged (or a copy of it, with cloneOnDrag) and dropped on a surface.</summary>
public partial class UIDragDropItem : MonoBehaviour
{
    public bool cloneOnDrag;
    public bool interactable = true;

    // Public in this (modified) NGUI: a subclass hands them over to the copy it drags.
    [NonSerialized] public UICamera.MouseOrTouch mTouch;
    [NonSerialized] public bool mPressed;
    [NonSerialized] public bool mDragging;

    protected Transform mParent;
    protected Collider mCollider;
    protected UIButton mButton;
    protected UIRoot mRoot;
    protected UIGrid mGrid;
    protected UIDragScrollView mDragScrollView;

    public virtual void Start()
    {
        mCollider = NGUIShared.Get<Collider>(gameObject);
        mButton = NGUIShared.Get<UIButton>(gameObject);
        mDragScrollView = NGUIShared.Get<UIDragScrollView>(gameObject);
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (!interactable) return;
        if (isPressed)
        {
            mTouch = UICamera.currentTouch;
            mPressed = true;
        }
        else
        {
            mPressed = false;
            mTouch = null;
        }
    }

    protected virtual void OnDragStart()
    {
        if (!interactable || !enabled || mTouch != UICamera.currentTouch) return;
        StartDragging();
    }

    protected virtual void StartDragging()
    {
        if (!interactable || mDragging) return;
        if (!cloneOnDrag)
        {
            mDragging = true;
            OnDragDropStart();
            return;
        }
        mPressed = false;
        GameObject clone = NGUITools.AddChild(transform.parent.gameObject, gameObject);
        clone.transform.localPosition = transform.localPosition;
        clone.transform.localRotation = transform.localRotation;
        clone.transform.localScale = transform.localScale;
        if (mTouch != null && mTouch.pressed == gameObject)
        {
            mTouch.current = clone;
            mTouch.pressed = clone;
            mTouch.dragged = clone;
            mTouch.last = clone;
        }
        UIDragDropItem item = clone.GetComponent<UIDragDropItem>();
        item.mTouch = mTouch;
        item.mPressed = true;
        item.mDragging = true;
        item.Start();
        item.OnDragDropStart();
        if (UICamera.currentTouch == null) UICamera.currentTouch = mTouch;
        mTouch = null;
        UICamera.Notify(gameObject, "OnPress", false);
        UICamera.Notify(gameObject, "OnHover", false);
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (!interactable || !mDragging || !enabled || mTouch != UICamera.currentTouch) return;
        OnDragDropMove(delta * (mRoot != null ? mRoot.pixelSizeAdjustment : 1f));
    }

    protected virtual void OnDragEnd()
    {
        if (!interactable || !enabled || mTouch != UICamera.currentTouch) return;
        StopDragging(UICamera.hoveredObject);
    }

    /// <summary>Ends the drag, dropping the item on go.</summary>
    public void StopDragging(GameObject go)
    {
        if (!mDragging) return;
        mDragging = false;
        OnDragDropRelease(go);
    }

    /// <summary>The drag begins: the item stops answering clicks and its grid closes the gap.</summary>
    public virtual void OnDragDropStart()
    {
        if (mDragScrollView != null) mDragScrollView.enabled = false;
        if (mButton != null) mButton.isEnabled = false;
        else if (mCollider != null) mCollider.enabled = false;
        mParent = transform.parent;
        mRoot = NGUITools.FindInParents<UIRoot>(mParent);
        mGrid = NGUITools.FindInParents<UIGrid>(mParent);
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(pos.x, pos.y, 0f);
        TweenPosition tp = NGUIShared.Get<TweenPosition>(gameObject);
        if (tp != null) tp.enabled = false;
        if (mGrid != null) mGrid.repositionNow = true;
    }

    protected virtual void OnDragDropMove(Vector2 delta) { transform.localPosition += (Vector3)delta; }

    /// <summary>The item is dropped: a dragged copy goes away, the item itself answers again and its grid takes it back.</summary>
    protected virtual void OnDragDropRelease(GameObject surface)
    {
        if (cloneOnDrag)
        {
            NGUITools.Destroy(gameObject);
            return;
        }
        if (mButton != null) mButton.isEnabled = true;
        else if (mCollider != null) mCollider.enabled = true;
        mGrid = NGUITools.FindInParents<UIGrid>(transform.parent);
        if (mDragScrollView != null && gameObject.activeInHierarchy) StartCoroutine(EnableDragScrollView());
        if (mGrid != null) mGrid.repositionNow = true;
    }

    /// <summary>The scroll view answers again after this frame, so the release does not move it.</summary>
    private IEnumerator EnableDragScrollView()
    {
        yield return new WaitForEndOfFrame();
        if (mDragScrollView != null) mDragScrollView.enabled = true;
    }
}

/// <summary>Passes the presses and drags on its object to the scroll view above it.</summary>
public partial class UIDragScrollView : MonoBehaviour
{
    private UIScrollView scrollView { get { return NGUITools.FindInParents<UIScrollView>(transform); } }

    private void OnPress(bool pressed)
    {
        UIScrollView sv = scrollView;
        if (sv != null && enabled && gameObject.activeInHierarchy) sv.Press(pressed);
    }

    private void OnDrag(Vector2 delta)
    {
        UIScrollView sv = scrollView;
        if (sv != null && enabled && gameObject.activeInHierarchy) sv.DragBy(delta);
    }

    private void OnScroll(float delta)
    {
        UIScrollView sv = scrollView;
        if (sv != null && enabled && gameObject.activeInHierarchy) sv.Scroll(delta);
    }

    private void OnDragEnd()
    {
        UIScrollView sv = scrollView;
        if (sv != null) sv.EndDrag();
    }
}
