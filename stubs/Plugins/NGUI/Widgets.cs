// Stand-ins for NGUI's widgets and what they draw from: UIRect, UIWidget, UIBasicSprite, UILabel,
// UISprite, UITexture (with the modified NGUI's texture loading by path and gray switch), UIPanel
// (alpha, depth, clipping region), UIDrawCall's clipping kinds, UIRoot (the virtual screen height),
// UIAtlas, UISpriteData and UIFont. They keep their state (text, sprite names, textures, colours,
// sizes, depths); nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract partial class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }

    /// <summary>The nearest rectangle (widget or panel) above this one.</summary>
    /// <summary>
    /// The nearest rect above. The parent object is asked with GetComponent first, so that a
    /// placeholder parent answers with a widget of its own, as the placeholder rule says.
    /// </summary>
    public UIRect parent
    {
        get
        {
            if (transform.parent == null) return null;
            return transform.parent.GetComponent<UIRect>() ?? (UIRect)transform.parent.GetComponent<UIWidget>()
                ?? NGUITools.FindInParents<UIRect>(transform.parent);
        }
    }
}

public partial class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;
    [SerializeField] internal Vector4 drawRegion = new Vector4(0f, 0f, 1f, 1f);

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public Pivot pivot
    {
        get { return mPivot; }
        set { mPivot = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = Math.Max(value, minWidth); }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = Math.Max(value, minHeight); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public virtual int minWidth { get { return 2; } }

    public virtual int minHeight { get { return 2; } }

    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    /// <summary>The rectangle's corners in this widget's local space: bottom-left, top-left, top-right, bottom-right.</summary>
    internal Vector3[] localCorners
    {
        get
        {
            Vector2 po = NGUIShared.PivotOffset(mPivot);
            float x0 = -po.x * mWidth;
            float y0 = -po.y * mHeight;
            float x1 = x0 + mWidth;
            float y1 = y0 + mHeight;
            return new[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
        }
    }

    /// <summary>Puts the widget on whole pixels with a unit scale; subclasses also size it to its content.</summary>
    public virtual void MakePixelPerfect()
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3((float)Math.Round(pos.x), (float)Math.Round(pos.y), (float)Math.Round(pos.z));
        Vector3 ls = transform.localScale;
        transform.localScale = new Vector3(ls.x < 0f ? -1f : 1f, ls.y < 0f ? -1f : 1f, 1f);
    }
}

public abstract partial class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }

    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected float mFillAmount = 1f;

    public virtual Type type
    {
        get { return mType; }
        set { mType = value; }
    }

    /// <summary>How much of a filled sprite shows, 0 to 1.</summary>
    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}

public partial class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeHeight, ResizeFreely }

    [SerializeField] private string mText = string.Empty;
    [SerializeField] private Font mTrueTypeFont;
    [SerializeField] private int mFontSize = 16;
    [SerializeField] private UIFont mFont;
    [SerializeField] private Color mEffectColor = Color.black;
    [SerializeField] private Vector2 mEffectDistance = new Vector2(1f, 1f);
    [SerializeField] private Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] private bool mEncoding = true;

    public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; } }

    /// <summary>The label's text; null is kept as an empty text.</summary>
    public string text
    {
        get { return mText; }
        set
        {
            string v = value ?? string.Empty;
            if (mText == v) return;
            mText = v;
            ProcessText();
        }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set
        {
            mFontSize = Mathf.Clamp(value, 0, 256);
            ProcessText();
        }
    }

    public UIFont bitmapFont
    {
        get { return mFont; }
        set { mFont = value; }
    }

    public Color effectColor
    {
        get { return mEffectColor; }
        set { mEffectColor = value; }
    }

    public Vector2 effectDistance
    {
        get { return mEffectDistance; }
        set { mEffectDistance = value; }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set
        {
            mOverflow = value;
            ProcessText();
        }
    }

    public bool supportEncoding
    {
        get { return mEncoding; }
        set { mEncoding = value; }
    }

    /// <summary>The text as printed: without its markup symbols when the label reads them.</summary>
    public string processedText { get { return mEncoding ? NGUIShared.StripSymbols(mText) : mText; } }

    /// <summary>
    /// The size the text takes when printed on one line a paragraph: a character outside ASCII
    /// (such as a Chinese one) is as wide as the font size, others half of it.
    /// </summary>
    public Vector2 printedSize
    {
        get
        {
            string[] lines = processedText.Split('\n');
            float widest = 0f;
            foreach (string line in lines)
            {
                float w = 0f;
                foreach (char c in line) w += c < 128 ? mFontSize * 0.5f : mFontSize;
                widest = Math.Max(widest, w);
            }
            return new Vector2(widest, lines.Length * mFontSize);
        }
    }

    /// <summary>A label that resizes to its text takes the printed size.</summary>
    private void ProcessText()
    {
        if (mOverflow == Overflow.ResizeFreely)
        {
            Vector2 size = printedSize;
            mWidth = Math.Max(minWidth, (int)Math.Ceiling(size.x));
            mHeight = Math.Max(minHeight, (int)Math.Ceiling(size.y));
        }
        else if (mOverflow == Overflow.ResizeHeight)
        {
            mHeight = Math.Max(minHeight, (int)Math.Ceiling(printedSize.y));
        }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        ProcessText();
    }
}

public partial class UISprite : UIBasicSprite
{
    [SerializeField] private UIAtlas mAtlas;
    [SerializeField] private string mSpriteName = string.Empty;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value ?? string.Empty; }
    }

    /// <summary>The atlas entry of the sprite, or null.</summary>
    public UISpriteData GetAtlasSprite() { return mAtlas == null ? null : mAtlas.GetSprite(mSpriteName); }

    /// <summary>A simple or filled sprite takes its atlas entry's size.</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sd = GetAtlasSprite();
        if (sd != null && (mType == Type.Simple || mType == Type.Filled))
        {
            width = sd.width;
            height = sd.height;
        }
    }
}

public partial class UITexture : UIBasicSprite
{
    private static readonly Dictionary<string, Texture2D> laterCache = new Dictionary<string, Texture2D>();

    [SerializeField] private Texture mTexture;
    [SerializeField] private string mLaterPath;
    [SerializeField] private bool mGray;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    /// <summary>
    /// (Modified NGUI.) The path of a texture under the game's resources ("Icos/BigHeadIco/3",
    /// without "Res/") that this widget shows once it is loaded.
    /// </summary>
    public string mainTextureLater
    {
        get { return mLaterPath; }
        set { LoadLater(value, false, false, null); }
    }

    /// <summary>(Modified NGUI.) As mainTextureLater, but a texture that cannot be found leaves the current one.</summary>
    public string mainTextureLaterIfExists
    {
        get { return mLaterPath; }
        set { LoadLater(value, true, false, null); }
    }

    /// <summary>(Modified NGUI.) As mainTextureLater, keeping the loaded texture in a cache by path.</summary>
    public string mainTextureLateCache
    {
        get { return mLaterPath; }
        set { LoadLater(value, false, true, null); }
    }

    /// <summary>(Modified NGUI.) As mainTextureLater; the action receives the texture once it is shown.</summary>
    public void mainTextureLaterWithAction(string path, Action<Texture2D> action) { LoadLater(path, false, false, action); }

    /// <summary>(Modified NGUI.) As mainTextureLaterIfExists; the action receives the texture once it is shown.</summary>
    public void mainTextureLaterIfExistsWithAction(string path, Action<Texture2D> action) { LoadLater(path, true, false, action); }

    /// <summary>
    /// Loads the texture at "Res/" + path through Resources, the way the game's own loader reads
    /// its resources in development mode. The stand-in's Resources answers at once, so "later" is
    /// right away.
    /// </summary>
    private void LoadLater(string path, bool onlyIfExists, bool cache, Action<Texture2D> action)
    {
        mLaterPath = path;
        if (string.IsNullOrEmpty(path)) return;
        Texture2D tex;
        if (!laterCache.TryGetValue(path, out tex) || tex == null)
        {
            tex = Resources.Load<Texture2D>("Res/" + path);
            if (cache && tex != null) laterCache[path] = tex;
        }
        if (tex == null && onlyIfExists) return;
        mTexture = tex;
        if (action != null) action(tex);
    }

    /// <summary>(Modified NGUI.) Shows the texture in gray or in its colours; the stand-in keeps the state.</summary>
    public void TurnGray(bool isGray) { TurnGray(isGray, true); }

    public void TurnGray(bool isGray, bool option) { mGray = isGray; }

    /// <summary>A simple texture takes its texture's size (a texture of unknown size, 0, leaves it).</summary>
    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (mTexture != null && mType == Type.Simple && mTexture.width > 0 && mTexture.height > 0)
        {
            width = mTexture.width;
            height = mTexture.height;
        }
    }
}

/// <summary>Stand-in for NGUI's UIDrawCall: only its kinds of clipping.</summary>
public static partial class UIDrawCall
{
    public enum Clipping { None = 0, TextureMask = 1, SoftClip = 3, ConstrainButDontClip = 4 }
}

public partial class UIPanel : UIRect
{
    [SerializeField] private float mAlpha = 1f;
    [SerializeField] private int mDepth;
    [SerializeField] private int mSortingOrder;
    [SerializeField] private UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;
    [SerializeField] private Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);
    [SerializeField] private Vector2 mClipSoftness = new Vector2(4f, 4f);
    [SerializeField] private Vector2 mClipOffset;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public int sortingOrder
    {
        get { return mSortingOrder; }
        set { mSortingOrder = value; }
    }

    public UIDrawCall.Clipping clipping
    {
        get { return mClipping; }
        set { mClipping = value; }
    }

    public bool hasClipping { get { return mClipping != UIDrawCall.Clipping.None; } }

    /// <summary>The clipping rectangle before the offset: centre x, y and size z, w.</summary>
    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    public Vector2 clipSoftness
    {
        get { return mClipSoftness; }
        set { mClipSoftness = value; }
    }

    /// <summary>The visible rectangle in the panel's space: the clipping region moved by the offset, or the whole virtual screen.</summary>
    public Vector4 finalClipRegion
    {
        get
        {
            Vector2 size = GetViewSize();
            if (hasClipping) return new Vector4(mClipRange.x + mClipOffset.x, mClipRange.y + mClipOffset.y, size.x, size.y);
            return new Vector4(mClipOffset.x, mClipOffset.y, size.x, size.y);
        }
    }

    public Vector2 GetViewSize()
    {
        if (hasClipping) return new Vector2(mClipRange.z, mClipRange.w);
        UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
        float adjust = root != null ? root.pixelSizeAdjustment : 1f;
        return new Vector2(Screen.width * adjust, Screen.height * adjust);
    }

    /// <summary>The offset that would bring the rectangle (min, max) inside the visible region (less the soft edges).</summary>
    public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
    {
        Vector4 cr = finalClipRegion;
        float hx = cr.z * 0.5f;
        float hy = cr.w * 0.5f;
        if (mClipping == UIDrawCall.Clipping.SoftClip)
        {
            hx -= mClipSoftness.x;
            hy -= mClipSoftness.y;
        }
        Vector2 offset = NGUIShared.ConstrainRect(min, max, new Vector2(cr.x - hx, cr.y - hy), new Vector2(cr.x + hx, cr.y + hy));
        return new Vector3(offset.x, offset.y, 0f);
    }
}

public partial class UIRoot : MonoBehaviour
{
    public enum Scaling { Flexible, Constrained, ConstrainedOnMobiles }

    public Scaling scalingStyle = Scaling.Flexible;
    public int manualWidth = 1280;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
    public bool fitWidth;
    public bool fitHeight = true;

    private bool constrained
    {
        get
        {
            return scalingStyle == Scaling.Constrained
                || (scalingStyle == Scaling.ConstrainedOnMobiles
                    && (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer));
        }
    }

    /// <summary>The height of the virtual screen the UI is laid out in.</summary>
    public int activeHeight
    {
        get
        {
            float sw = Math.Max(Screen.width, 1);
            float sh = Math.Max(Screen.height, 1);
            if (!constrained) return Mathf.Clamp((int)sh, minimumHeight, maximumHeight);
            int widthFit = Mathf.RoundToInt(manualWidth * sh / sw);
            if (fitWidth && fitHeight) return Math.Max(widthFit, manualHeight);
            if (fitWidth) return widthFit;
            return manualHeight;
        }
    }

    /// <summary>Virtual pixels per screen pixel.</summary>
    public float pixelSizeAdjustment { get { return GetPixelSizeAdjustment(Screen.height); } }

    public float GetPixelSizeAdjustment(int height)
    {
        height = Math.Max(2, height);
        if (constrained) return (float)activeHeight / height;
        if (height < minimumHeight) return (float)minimumHeight / height;
        if (height > maximumHeight) return (float)maximumHeight / height;
        return 1f;
    }

    private void Start() { UpdateScale(); }

    private void Update() { UpdateScale(); }

    /// <summary>Scales the root so that the virtual screen height spans two world units, the UI camera's view.</summary>
    private void UpdateScale()
    {
        int h = activeHeight;
        if (h <= 0) return;
        float size = 2f / h;
        if (transform.localScale != new Vector3(size, size, size)) transform.localScale = new Vector3(size, size, size);
    }
}

/// <summary>A sprite's entry in an atlas.</summary>
[Serializable]
public partial class UISpriteData
{
    public string name = "Sprite";
    public int width;
    public int height;
}

public partial class UIAtlas : MonoBehaviour
{
    [SerializeField] private List<UISpriteData> mSprites = new List<UISpriteData>();

    public List<UISpriteData> spriteList
    {
        get { return mSprites; }
        set { mSprites = value ?? new List<UISpriteData>(); }
    }

    public UISpriteData GetSprite(string name)
    {
        if (string.IsNullOrEmpty(name)) return null;
        return mSprites.Find(s => s != null && s.name == name);
    }
}

/// <summary>A bitmap font; the stand-in prints nothing, so it holds no glyphs.</summary>
public partial class UIFont : MonoBehaviour
{
}
