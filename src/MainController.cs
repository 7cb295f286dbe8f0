/*
 * Controller with no members of its own, bound to BaseView.
 */
using UnityEngine;

public class MainController : EasyBaseController<BaseView> {
    public MainController()
    {
    }
}
