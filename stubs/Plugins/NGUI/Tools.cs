// Stand-in for NGUI's NGUITools (adding children, also as GameObject extensions, activation,
// destroying, finding a component in the parents, playing sounds) and the small helpers the other
// NGUI stand-in files share: component look-ups that never add a component to a placeholder, real
// time for tweens that ignore the time scale, pivot offsets, spring movement and the constraining
// of a rectangle inside an area.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class NGUITools
{
    /// <summary>A blank child under parent, in the parent's layer, at the parent's origin.</summary>
    public static GameObject AddChild(this GameObject parent)
    {
        var go = new GameObject();
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
            ResetLocal(go.transform);
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>A copy of prefab under parent, at the parent's origin with scale one, in the parent's layer.</summary>
    public static GameObject AddChild(this GameObject parent, GameObject prefab)
    {
        GameObject go = parent != null
            ? UnityEngine.Object.Instantiate(prefab, parent.transform)
            : UnityEngine.Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            ResetLocal(go.transform);
            go.layer = parent.layer;
        }
        return go;
    }

    private static void ResetLocal(Transform t)
    {
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
    }

    public static void SetActive(GameObject go, bool state) { SetActive(go, state, true); }

    /// <summary>
    /// Activates or deactivates go. In compatibility mode an activated object whose children are
    /// all inactive gets its children activated as well (the old nested-activation scheme).
    /// </summary>
    public static void SetActive(GameObject go, bool state, bool compatibilityMode)
    {
        if (go == null) return;
        if (!state)
        {
            go.SetActive(false);
            return;
        }
        go.SetActive(true);
        if (!compatibilityMode || go.transform.childCount == 0) return;
        foreach (Transform child in go.transform)
        {
            if (child.gameObject.activeSelf) return;
        }
        foreach (Transform child in go.transform)
        {
            SetActive(child.gameObject, true, true);
        }
    }

    public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

    /// <summary>Destroys obj at the end of the frame; an object leaves its parent at once, so lists no longer count it.</summary>
    public static void Destroy(UnityEngine.Object obj)
    {
        if (obj == null) return;
        if (obj is Transform) obj = ((Transform)obj).gameObject;
        var go = obj as GameObject;
        if (go != null) go.transform.parent = null;
        UnityEngine.Object.Destroy(obj);
    }

    /// <summary>The first T on go or on one of its parents (nothing is added to a placeholder).</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : FindInParents<T>(go.transform);
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T found = NGUIShared.Get<T>(t.gameObject);
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>
    /// NGUI plays a clip through the scene's audio listener. The stand-in has no listener and plays
    /// nothing, so, as NGUI does without a listener, it returns no source.
    /// </summary>
    public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f, 1f); }

    public static AudioSource PlaySound(AudioClip clip, float volume) { return PlaySound(clip, volume, 1f); }

    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch) { return null; }

    /// <summary>Marks an object changed for the editor; outside the editor it does nothing.</summary>
    public static void SetDirty(UnityEngine.Object obj) { }
}

/// <summary>Helpers shared by the NGUI stand-in's classes.</summary>
internal static class NGUIShared
{
    /// <summary>The first T on go, without the placeholder rule's adding of a missing component.</summary>
    internal static T Get<T>(GameObject go) where T : class
    {
        if (go == null) return null;
        T[] found = go.GetComponents<T>();
        return found.Length > 0 ? found[0] : null;
    }

    private static int realFrame = -1;
    private static float realLast;
    private static float realDelta;

    /// <summary>Real seconds since the previous frame, the same for every caller within a frame.</summary>
    internal static float RealDeltaTime
    {
        get
        {
            int frame = Time.frameCount;
            if (frame != realFrame)
            {
                float now = Time.realtimeSinceStartup;
                realDelta = realFrame < 0 ? 0f : Mathf.Clamp(now - realLast, 0f, 1f / 3f);
                realLast = now;
                realFrame = frame;
            }
            return realDelta;
        }
    }

    internal static float RealTime { get { return Time.realtimeSinceStartup; } }

    /// <summary>Where the pivot lies in a widget's rectangle: x from 0 (left) to 1, y from 0 (bottom) to 1.</summary>
    internal static Vector2 PivotOffset(UIWidget.Pivot pivot)
    {
        float x = 0.5f;
        float y = 0.5f;
        switch (pivot)
        {
            case UIWidget.Pivot.TopLeft: case UIWidget.Pivot.Left: case UIWidget.Pivot.BottomLeft: x = 0f; break;
            case UIWidget.Pivot.TopRight: case UIWidget.Pivot.Right: case UIWidget.Pivot.BottomRight: x = 1f; break;
        }
        switch (pivot)
        {
            case UIWidget.Pivot.TopLeft: case UIWidget.Pivot.Top: case UIWidget.Pivot.TopRight: y = 1f; break;
            case UIWidget.Pivot.BottomLeft: case UIWidget.Pivot.Bottom: case UIWidget.Pivot.BottomRight: y = 0f; break;
        }
        return new Vector2(x, y);
    }

    /// <summary>Moves from towards to by a spring of this strength over deltaTime seconds.</summary>
    internal static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        float t = 1f - (float)Math.Exp(-strength * deltaTime);
        return from + (to - from) * t;
    }

    /// <summary>
    /// The offset that moves the rectangle (min, max) inside the area (areaMin, areaMax); a
    /// rectangle larger than the area is only moved until its edges cover the area.
    /// </summary>
    internal static Vector2 ConstrainRect(Vector2 min, Vector2 max, Vector2 areaMin, Vector2 areaMax)
    {
        return new Vector2(ConstrainAxis(min.x, max.x, areaMin.x, areaMax.x), ConstrainAxis(min.y, max.y, areaMin.y, areaMax.y));
    }

    private static float ConstrainAxis(float min, float max, float areaMin, float areaMax)
    {
        float extra = (max - min) - (areaMax - areaMin);
        if (extra > 0f)
        {
            areaMin -= extra;
            areaMax += extra;
        }
        float offset = 0f;
        if (min < areaMin) offset += areaMin - min;
        if (max > areaMax) offset -= max - areaMax;
        return offset;
    }

    /// <summary>Screen pixels to the local units of t, through the root's pixel size and the scales between them.</summary>
    internal static Vector3 ScreenDeltaToLocal(Transform t, Vector2 delta)
    {
        UIRoot root = NGUITools.FindInParents<UIRoot>(t);
        float factor = root != null ? root.pixelSizeAdjustment : 1f;
        float scale = t.lossyScale.x;
        if (root != null && root.transform.lossyScale.x != 0f) scale /= root.transform.lossyScale.x;
        if (scale == 0f) scale = 1f;
        return new Vector3(delta.x * factor / scale, delta.y * factor / scale, 0f);
    }

    /// <summary>
    /// Reads an NGUI markup symbol at index ([ff0000], [-], [b], [/b], [i], [u], [s], [sub], [sup],
    /// [url=...], [/url], [c], [/c]) and moves index past it; false when none starts there.
    /// </summary>
    internal static bool ParseSymbol(string text, ref int index)
    {
        if (index >= text.Length || text[index] != '[') return false;
        int end = text.IndexOf(']', index + 1);
        if (end < 0) return false;
        string inner = text.Substring(index + 1, end - index - 1);
        if (!IsSymbol(inner)) return false;
        index = end + 1;
        return true;
    }

    private static readonly HashSet<string> plainSymbols = new HashSet<string>
    {
        "-", "b", "/b", "i", "/i", "u", "/u", "s", "/s", "sub", "/sub", "sup", "/sup", "c", "/c", "/url"
    };

    private static bool IsSymbol(string inner)
    {
        if (plainSymbols.Contains(inner) || inner.StartsWith("url=", StringComparison.Ordinal)) return true;
        if (inner.Length != 6 && inner.Length != 8) return false;
        foreach (char c in inner)
        {
            if (!Uri.IsHexDigit(c)) return false;
        }
        return true;
    }

    /// <summary>The text without its markup symbols.</summary>
    internal static string StripSymbols(string text)
    {
        if (string.IsNullOrEmpty(text) || text.IndexOf('[') < 0) return text ?? string.Empty;
        var sb = new System.Text.StringBuilder(text.Length);
        for (int i = 0; i < text.Length;)
        {
            if (ParseSymbol(text, ref i)) continue;
            sb.Append(text[i]);
            i++;
        }
        return sb.ToString();
    }
}
