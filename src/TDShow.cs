/*
 * Toggles a 3D character between a rest pose and a close-up by playing position, rotation and
 * scale tweens forward or in reverse on a click. isTween and the mask block new clicks while the
 * tweens run, and flag records which end was last reached. The scale tween's finish callback
 * updates both. Dragging the background turns the character, and the press timer drops the click
 * after holds of one second or longer.
 */
using UnityEngine;

public class TDShow : MonoBehaviour
{

    //控制3D人物所处位置动画的组件
    public TweenPosition twP;
    //控制3D人物旋转动画的组件
    public TweenRotation twR;
    //控制3D人物缩放动画的组件
    public TweenScale twS;

    public float factor=0.5f;
    //背景黑色贴图
    public GameObject texture;
    //3D人物
    public GameObject chara;
    //控制按钮防抖动的遮罩
    public GameObject mask;

    /// <summary>
    /// 用于表示人物是否处于聊天状态
    /// </summary>
    private bool flag;
    /// <summary>
    /// 用于表示人物是否处于动画进行状态
    /// </summary>
    private bool isTween;
    /// <summary>
    /// 用于保存人物初始朝向
    /// </summary>
    private Quaternion quaterion;
    private Vector3 angle;
    /// <summary>
    /// 用于保存点击时间，判断是否是拖动
    /// </summary>
    private float time;

    private bool isDrag;

    public static bool IsShow = false;

    // Use this for initialization
    void Start()
    {
        // Tweens start from the pose the object has at start-up. The character's initial world
        // rotation is kept for SetPos.
        Vector3 pos = this.transform.localPosition;
        twP.from = pos;
        Vector3 scale = this.transform.localScale;
        twS.from = scale;
        this.quaterion = chara.transform.rotation;

        UIEventListener.Get(texture).onClick = OnClick;
        UIEventListener.Get(texture).onPress = OnPress;
        UIEventListener.Get(texture).onDragStart = OnDragStart;
        UIEventListener.Get(texture).onDragEnd = OnDragEnd;
        UIEventListener.Get(texture).onDragOver = OnDragOver;
        UIEventListener.Get(texture).onDrag = OnDrag;
    }

    public void SetPos(Vector3 v3)
    {
        // Restores the initial facing before moving, so earlier drag rotation does not carry over.
        this.chara.transform.rotation = this.quaterion;
        this.transform.position = v3;
    }

    public void ChangeChara(string name)
    {
        print("更换人物：" + name);
    }

    void OnClick(GameObject go)
    {
        if (!this.isTween)
        {
            mask.SetActive(true);
            this.isTween = true;
            if (this.flag)
            {
                twP.PlayReverse();
                twR.PlayReverse();
                twS.PlayReverse();
                // Busy state is reset when the scale tween finishes, whatever the position and
                // rotation tweens are doing.
                twS.onFinished.Add(new EventDelegate(() =>
                {
                    this.isTween = false;
                    this.flag = false;
                    this.mask.SetActive(false);
                }));
            }
            else
            {
                // Start values are refreshed so the forward tween begins from the current pose if
                // the object has moved.
                Vector3 pos = this.transform.localPosition;
                twP.from = pos;
                Vector3 scale = this.transform.localScale;
                twS.from = scale;
                twP.PlayForward();
                twR.PlayForward();
                twS.PlayForward();
                twS.onFinished.Add(new EventDelegate(() =>
                {
                    this.isTween = false;
                    this.flag = true;
                    this.mask.SetActive(false);
                }));
            }
        }
    }

    void OnPress(GameObject go, bool state)
    {
        if (state)
        {
            time = Time.time;
            UIEventListener.Get(texture).onClick = null;
        }
        else if (Time.time - time < 1)
        {
            UIEventListener.Get(texture).onClick = OnClick;
        }
    }

    /// <summary>
    /// Converts a world point into texture space and sets the static IsShow to whether the point
    /// lies within half the size around the origin. With width 401, integer halving gives x limits
    /// of ±200.
    /// </summary>
    public void IsInTexture(Vector3 pos)
    {
        UIWidget widget = texture.GetComponent<UIWidget>();
        pos = texture.transform.InverseTransformPoint(pos);
        if (pos.x > widget.width / 2 || pos.x < - widget.width / 2
            || pos.y > widget.height / 2 || pos.y < -widget.height / 2)
        {
            IsShow = false;
        }
        else
        {
            IsShow = true;
        }
    }

    void OnDragStart(GameObject go)
    {
        print("this is OnDragStart");
        this.isDrag = true;

    }

    void OnDragEnd(GameObject go)
    {
        print("this is OnDragEnd");
        this.isDrag = false;
    }

    void OnDragOver(GameObject go)
    {
        print("this is OnDragOver");
    }

    void OnDrag(GameObject go, Vector2 v)
    {
        if (this.isDrag)
        {
            // In the close-up state the vertical drag turns the character; at rest the horizontal
            // drag does.
            if (this.flag)
            {
                chara.transform.Rotate(new Vector3(0, -v.y, 0));
            }
            else
            {
                chara.transform.Rotate(new Vector3(0, -v.x, 0));
            }
        }
    }
}
