/*
 * Base for controllers that own one small view: subclasses create goView. CloseWindow and
 * ShowWindow run the view's turn-out and turn-in effects, passing oldEffect by reference. Both do
 * nothing while goView is null.
 */
using UnityEngine;

public abstract class EasySmallController<T> where T : EasySmallView
{
    /// <summary>
    /// 窗口
    /// </summary>
    protected MonoBehaviour oldEffect;
    public T goView;

    public abstract T CreateView();

    public void CloseWindow() {
        if (goView != null) {
            AppearEffect ae = AppearEffect.FindForce(goView);
            ae.EasyTurnOut(goView.gameObject,ref oldEffect);
        }
    }

    public void ShowWindow() {
        if (goView != null)
        {
            AppearEffect ae = AppearEffect.FindForce(goView);
            ae.EasyTurnIn(goView.gameObject, ref oldEffect);
        }
    }
}
