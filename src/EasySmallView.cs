/*
 * Base for small floating views that play their own turn-in and turn-out effects, keeping
 * oldEffect between calls. CloseWindow calls AfterWindowClosed once EasyTurnOut returns, so
 * subclasses can react.
 */
using UnityEngine;

/// <summary>
/// 浮动窗口
/// </summary>
public class EasySmallView : BaseView
{
    /// <summary>
    /// 窗口
    /// </summary>
    protected MonoBehaviour oldEffect;

    public EasySmallView(){}

    public void CloseWindow() {
        AppearEffect ae = AppearEffect.FindForce(this);
        ae.EasyTurnOut(gameObject,ref oldEffect);
        AfterWindowClosed();
    }

    public virtual void AfterWindowClosed() { }

    public void InitWindow() {
        AppearEffect ae = AppearEffect.FindForce(this);
        ae.EasyTurnIn(gameObject, ref oldEffect);
    }
}
