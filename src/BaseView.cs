/*
 * Base MonoBehaviour for panels, linked to a BaseController, with overridable init hooks and back,
 * home and goto helpers; EasyBaseView adds typed controller access and runs InitBack after
 * InitView.
 */
using UnityEngine;

public class BaseView : MonoBehaviour
{
    public BaseController controller;
    public Coroutine coroutine;
    public virtual void InitViewExtend()
    {
        InitView();
    }

    public void InitBack()
    {
        // Reached from EasyBaseView.InitViewExtend after InitView, so an overridden InitData runs
        // once the view is built.
        StaticModelController.CheckHideTop(controller);
        InitData();
    }

    public virtual void InitView()
    {

    }

    public virtual void InitData()
    {

    }

    public void NoFunctionOnClick()
    {
        GlobalManager.instance.messageController.Show();
    }

    public virtual void ClickBack()
    {
        controller.DoMoveBack(null);
    }

    public virtual void ClickHome()
    {
        controller.DoBackHome();
    }

    public GotoHelper GotoHelper
    {
        get
        {
            // Each access creates a new GotoHelper bound to this view.
            return new GotoHelper(this);
        }
    }
}
public class EasyBaseView<T> : BaseView where T : BaseController
{
    public T GetController()
    {
        // Throws InvalidCastException if controller holds a different controller type.
        return (T)controller;
    }
    public override void InitViewExtend()
    {
        InitView();
        InitBack();
    }
}
