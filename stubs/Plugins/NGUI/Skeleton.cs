using UnityEngine;
public class UIRect : MonoBehaviour {}
public class UIWidget : UIRect {}
public class UIBasicSprite : UIWidget {}
public class UILabel : UIWidget {}
public class UISprite : UIBasicSprite {}
public class UITexture : UIBasicSprite {}
public class UIButtonColor : MonoBehaviour {}
public class UIButton : UIButtonColor {}
public class UIGrid : MonoBehaviour {}
public class UIScrollView : MonoBehaviour {}
public class UIProgressBar : MonoBehaviour {}
public class UISlider : UIProgressBar {}
public class UIScrollBar : UIProgressBar {}
public partial class UIEventListener : MonoBehaviour {}
public class UIToggle : MonoBehaviour {}
public class UIInput : MonoBehaviour {}
public class UIPanel : UIRect {}
public class UITweener : MonoBehaviour {}
public class TweenPosition : UITweener {}
public class TweenRotation : UITweener {}
public class TweenScale : UITweener {}
public class TweenAlpha : UITweener {}
public class TypewriterEffect : MonoBehaviour {}
public class UICenterOnChild : MonoBehaviour {}
public class UIFont : MonoBehaviour {}
public class UIAtlas : MonoBehaviour {}
public class UISpriteData {}
public class EventDelegate {}
public class UIRoot : MonoBehaviour {}
public class UIPopupList : MonoBehaviour {}
public partial class UIDragDropItem : MonoBehaviour {}
public class UIDragScrollView : MonoBehaviour {}
public class UICamera : MonoBehaviour {}
public static class NGUITools {}
public class UIToggledObjects : MonoBehaviour {}
namespace AnimationOrTween { public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 } }
public partial class UIEventListener { public delegate void VoidDelegate(GameObject go); public delegate void BoolDelegate(GameObject go, bool state); public delegate void FloatDelegate(GameObject go, float delta); public delegate void VectorDelegate(GameObject go, Vector2 delta); public delegate void ObjectDelegate(GameObject go, GameObject obj); public delegate void KeyCodeDelegate(GameObject go, KeyCode key); }
public partial class UIDragDropItem { protected virtual void StartDragging() {} protected virtual void OnDrag(Vector2 delta) {} protected virtual void OnDragDropRelease(GameObject surface) {} }
