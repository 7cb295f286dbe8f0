// Stand-ins for NGUI's layout: UIGrid (children in cells, sorted), UIScrollView (content moved
// inside its panel's clipping region, scroll bar, drags, the modified NGUI's SetmScroll),
// SpringPanel (a panel moved to a position over frames) and UICenterOnChild (a scroll view brought
// to one of its children).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical, CellSnap }

    public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool animateSmoothly;
    public bool hideInactive = true;

    /// <summary>The order of Sorting.Custom.</summary>
    [NonSerialized] public Comparison<Transform> onCustomSort;

    [NonSerialized] private bool mReposition;

    /// <summary>Setting it lays the grid out at its next update.</summary>
    public bool repositionNow
    {
        set
        {
            if (!value) return;
            mReposition = true;
            enabled = true;
        }
    }

    private void Start()
    {
        Reposition();
        enabled = false;
    }

    private void Update()
    {
        if (mReposition) Reposition();
        enabled = false;
    }

    /// <summary>The children laid out, in their order: the active ones (all with hideInactive off), sorted.</summary>
    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        foreach (Transform t in transform)
        {
            if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
        }
        Comparison<Transform> compare = null;
        switch (sorting)
        {
            case Sorting.Alphabetic: compare = (a, b) => string.CompareOrdinal(a.name, b.name); break;
            case Sorting.Horizontal: compare = (a, b) => a.localPosition.x.CompareTo(b.localPosition.x); break;
            case Sorting.Vertical: compare = (a, b) => b.localPosition.y.CompareTo(a.localPosition.y); break;
            case Sorting.Custom: compare = onCustomSort; break;
        }
        if (compare != null) list = list.OrderBy(t => t, Comparer<Transform>.Create(compare)).ToList();
        return list;
    }

    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index >= 0 && index < list.Count ? list[index] : null;
    }

    /// <summary>Lays the others out as if t were gone; false when t is not one of the grid's children.</summary>
    public bool RemoveChild(Transform t)
    {
        List<Transform> list = GetChildList();
        if (!list.Remove(t)) return false;
        ResetPosition(list);
        return true;
    }

    public virtual void Reposition()
    {
        mReposition = false;
        ResetPosition(GetChildList());
    }

    /// <summary>
    /// Puts the children into cells: row by row (Horizontal) or column by column (Vertical),
    /// maxPerLine to a line, the first cell at the grid's origin and the rest going right and
    /// down. CellSnap only rounds each child's position to its nearest cell.
    /// </summary>
    private void ResetPosition(List<Transform> list)
    {
        int x = 0;
        int y = 0;
        foreach (Transform t in list)
        {
            Vector3 pos = t.localPosition;
            if (arrangement == Arrangement.CellSnap)
            {
                if (cellWidth > 0f) pos.x = (float)Math.Round(pos.x / cellWidth) * cellWidth;
                if (cellHeight > 0f) pos.y = (float)Math.Round(pos.y / cellHeight) * cellHeight;
            }
            else if (arrangement == Arrangement.Horizontal)
            {
                pos = new Vector3(cellWidth * x, -cellHeight * y, pos.z);
            }
            else
            {
                pos = new Vector3(cellWidth * y, -cellHeight * x, pos.z);
            }
            t.localPosition = pos;
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                y++;
            }
        }
    }
}

/// <summary>
/// Content moved inside the clipping region of its panel: the object moves and the panel's clip
/// offset moves back, so the region stays where it is while the content scrolls through it.
/// </summary>
[RequireComponent(typeof(UIPanel))]
public partial class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

    public delegate void OnDragNotification();

    private const float scrollWheelFactor = 0.25f;
    private const float springStrength = 13f;

    public Movement movement = Movement.Horizontal;
    public UIProgressBar verticalScrollBar;

    [NonSerialized] public OnDragNotification onDragFinished;

    [NonSerialized] private bool mPressed;
    [NonSerialized] private bool mDragStarted;
    [NonSerialized] private bool mIgnoreCallbacks;
    [NonSerialized] private float mScroll;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    /// <summary>The box around the active widgets of the content, in the scroll view's space.</summary>
    public Bounds bounds
    {
        get
        {
            bool any = false;
            Vector3 min = Vector3.zero;
            Vector3 max = Vector3.zero;
            foreach (UIWidget w in GetComponentsInChildren<UIWidget>(false))
            {
                foreach (Vector3 corner in w.localCorners)
                {
                    Vector3 p = transform.InverseTransformPoint(w.transform.TransformPoint(corner));
                    if (!any)
                    {
                        min = max = p;
                        any = true;
                        continue;
                    }
                    min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                    max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
                }
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public bool canMoveHorizontally { get { return movement != Movement.Vertical; } }

    public bool canMoveVertically { get { return movement != Movement.Horizontal; } }

    /// <summary>The visible size of the clipping region, without its soft edges.</summary>
    private Vector2 viewSize
    {
        get
        {
            UIPanel p = panel;
            Vector4 clip = p.finalClipRegion;
            Vector2 size = new Vector2(clip.z, clip.w);
            if (p.clipping == UIDrawCall.Clipping.SoftClip) size = size - p.clipSoftness * 2f;
            return size;
        }
    }

    public bool shouldMoveVertically { get { return bounds.size.y - viewSize.y > 0.5f; } }

    private void Awake()
    {
        UIPanel p = panel;
        if (p.clipping == UIDrawCall.Clipping.None) p.clipping = UIDrawCall.Clipping.ConstrainButDontClip;
    }

    private void Start()
    {
        if (verticalScrollBar != null) EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
    }

    /// <summary>Moves the content back inside the region (at once, or by a spring over frames); false when it already is.</summary>
    public bool RestrictWithinBounds(bool instant)
    {
        Bounds b = bounds;
        Vector3 constraint = panel.CalculateConstrainOffset(b.min, b.max);
        if (!canMoveHorizontally) constraint.x = 0f;
        if (!canMoveVertically) constraint.y = 0f;
        constraint.z = 0f;
        if (constraint.sqrMagnitude <= 0.1f) return false;
        if (instant) MoveRelative(constraint);
        else SpringPanel.Begin(gameObject, transform.localPosition + constraint, springStrength);
        return true;
    }

    public void DisableSpring()
    {
        SpringPanel sp = NGUIShared.Get<SpringPanel>(gameObject);
        if (sp != null) sp.enabled = false;
    }

    /// <summary>Sets the scroll bar to where the content is: 0 with the content's top in view, 1 with its bottom.</summary>
    public void UpdateScrollbars(bool recalculateBounds)
    {
        if (verticalScrollBar == null) return;
        Bounds b = bounds;
        Vector4 clip = panel.finalClipRegion;
        float half = viewSize.y * 0.5f;
        float range = b.size.y - half * 2f;
        float value = range > 0f ? (b.max.y - (clip.y + half)) / range : 0f;
        bool ignoring = mIgnoreCallbacks;
        mIgnoreCallbacks = true;
        verticalScrollBar.value = Mathf.Clamp01(value);
        mIgnoreCallbacks = ignoring;
    }

    /// <summary>
    /// Scrolls to a fraction of the content: x from its left (0) to its right (1) edge in view, y
    /// from its top (0) to its bottom (1) edge in view.
    /// </summary>
    public virtual void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        UIPanel p = panel;
        Bounds b = bounds;
        Vector4 clip = p.finalClipRegion;
        Vector2 half = viewSize * 0.5f;
        float cx = Mathf.Lerp(b.min.x + half.x, b.max.x - half.x, x);
        float cy = Mathf.Lerp(b.max.y - half.y, b.min.y + half.y, y);
        var move = new Vector3(canMoveHorizontally ? clip.x - cx : 0f, canMoveVertically ? clip.y - cy : 0f, 0f);
        if (move != Vector3.zero)
        {
            transform.localPosition += move;
            Vector2 offset = p.clipOffset;
            p.clipOffset = new Vector2(offset.x - move.x, offset.y - move.y);
        }
        if (updateScrollbars) UpdateScrollbars(false);
    }

    /// <summary>Brings the content's top left corner into view.</summary>
    public void ResetPosition()
    {
        if (!NGUITools.GetActive(this)) return;
        DisableSpring();
        SetDragAmount(0f, 0f, true);
    }

    /// <summary>Moves the content to where the scroll bar says.</summary>
    public void UpdatePosition()
    {
        if (mIgnoreCallbacks || verticalScrollBar == null) return;
        mIgnoreCallbacks = true;
        SetDragAmount(0f, verticalScrollBar.value, false);
        UpdateScrollbars(true);
        mIgnoreCallbacks = false;
    }

    private void OnScrollBar()
    {
        if (mIgnoreCallbacks || verticalScrollBar == null) return;
        mIgnoreCallbacks = true;
        SetDragAmount(0f, verticalScrollBar.value, false);
        mIgnoreCallbacks = false;
    }

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        Vector2 offset = panel.clipOffset;
        panel.clipOffset = new Vector2(offset.x - relative.x, offset.y - relative.y);
        UpdateScrollbars(false);
    }

    /// <summary>A press on the content starts a drag; the release brings the content back inside and ends the drag.</summary>
    public void Press(bool pressed)
    {
        if (pressed)
        {
            DisableSpring();
            mPressed = true;
            mDragStarted = false;
            mScroll = 0f;
            return;
        }
        if (!mPressed && !mDragStarted) return;
        mPressed = false;
        if (panel.hasClipping) RestrictWithinBounds(false);
        if (mDragStarted)
        {
            mDragStarted = false;
            if (onDragFinished != null) onDragFinished();
        }
    }

    /// <summary>Moves the content with a drag of delta screen pixels, along the axes it may move on.</summary>
    internal void DragBy(Vector2 delta)
    {
        if (!NGUITools.GetActive(this)) return;
        if (!mDragStarted)
        {
            mDragStarted = true;
            DisableSpring();
        }
        Vector3 offset = NGUIShared.ScreenDeltaToLocal(transform.parent != null ? transform.parent : transform, delta);
        if (!canMoveHorizontally) offset.x = 0f;
        if (!canMoveVertically) offset.y = 0f;
        MoveRelative(offset);
    }

    /// <summary>A mouse wheel turn: the content moves by that share (times the wheel factor) of the view at the next update.</summary>
    public void Scroll(float delta)
    {
        if (!NGUITools.GetActive(this)) return;
        DisableSpring();
        mScroll += delta * scrollWheelFactor;
    }

    /// <summary>(Modified NGUI.) Sets the wheel scrolling still to be done; 0 stops it.</summary>
    public void SetmScroll(float value) { mScroll = value; }

    private void LateUpdate()
    {
        if (mScroll == 0f) return;
        Vector2 view = viewSize;
        var offset = new Vector3(canMoveHorizontally ? mScroll * view.x : 0f, canMoveVertically ? -mScroll * view.y : 0f, 0f);
        mScroll = 0f;
        MoveRelative(offset);
        RestrictWithinBounds(false);
    }

    /// <summary>The drag ends with the touch even when no release reaches the content.</summary>
    internal void EndDrag()
    {
        if (mDragStarted) Press(false);
    }
}

/// <summary>Moves a panel's object to a target over frames (with its clip offset), then calls onFinished.</summary>
[RequireComponent(typeof(UIPanel))]
public partial class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    [NonSerialized] internal Vector3 target;
    [NonSerialized] internal float strength = 10f;
    [NonSerialized] internal OnFinished onFinished;

    private void Update()
    {
        Vector3 before = transform.localPosition;
        Vector3 after = NGUIShared.SpringLerp(before, target, strength, NGUIShared.RealDeltaTime);
        bool done = (after - target).sqrMagnitude < 0.01f;
        if (done) after = target;
        Vector3 moved = after - before;
        transform.localPosition = after;
        UIPanel p = GetComponent<UIPanel>();
        p.clipOffset = new Vector2(p.clipOffset.x - moved.x, p.clipOffset.y - moved.y);
        UIScrollView sv = NGUIShared.Get<UIScrollView>(gameObject);
        if (sv != null) sv.UpdateScrollbars(false);
        if (!done) return;
        enabled = false;
        if (onFinished != null) onFinished();
    }

    internal static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = NGUIShared.Get<SpringPanel>(go) ?? go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}

/// <summary>Brings the scroll view above it to one of its children: on request, and to the nearest one after each drag.</summary>
public partial class UICenterOnChild : MonoBehaviour
{
    private const float springStrength = 8f;

    /// <summary>Called when the scroll view has arrived at the child.</summary>
    [NonSerialized] public SpringPanel.OnFinished onFinished;

    [NonSerialized] private GameObject mCenteredObject;
    [NonSerialized] private UIScrollView mScrollView;

    public GameObject centeredObject { get { return mCenteredObject; } }

    private void Start() { Recenter(); }

    private void OnEnable()
    {
        if (mScrollView != null) Recenter();
    }

    private void OnDragFinished()
    {
        if (this != null && enabled && gameObject.activeInHierarchy) Recenter();
    }

    private bool FindScrollView()
    {
        if (mScrollView == null)
        {
            mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
            if (mScrollView != null) mScrollView.onDragFinished += OnDragFinished;
        }
        return mScrollView != null;
    }

    private Vector3 PanelCenter()
    {
        UIPanel p = mScrollView.panel;
        Vector4 clip = p.finalClipRegion;
        return p.transform.TransformPoint(new Vector3(clip.x, clip.y, 0f));
    }

    /// <summary>Centres on the active child nearest to the middle of the view.</summary>
    public void Recenter()
    {
        if (!FindScrollView()) return;
        Vector3 center = PanelCenter();
        Transform closest = null;
        float best = float.MaxValue;
        foreach (Transform t in transform)
        {
            if (!t.gameObject.activeInHierarchy) continue;
            float d = (t.position - center).sqrMagnitude;
            if (d < best)
            {
                best = d;
                closest = t;
            }
        }
        CenterOn(closest, center);
    }

    public void CenterOn(Transform target)
    {
        if (FindScrollView()) CenterOn(target, PanelCenter());
    }

    private void CenterOn(Transform target, Vector3 panelCenter)
    {
        if (target == null)
        {
            mCenteredObject = null;
            return;
        }
        Transform pt = mScrollView.panel.transform;
        mCenteredObject = target.gameObject;
        Vector3 offset = pt.InverseTransformPoint(target.position) - pt.InverseTransformPoint(panelCenter);
        if (!mScrollView.canMoveHorizontally) offset.x = 0f;
        if (!mScrollView.canMoveVertically) offset.y = 0f;
        offset.z = 0f;
        SpringPanel.Begin(pt.gameObject, pt.localPosition - offset, springStrength).onFinished = onFinished;
    }
}
