/*
 * Popup view whose button handler opens the first-charge module and then closes the popup.
 */
using UnityEngine;

[AppearEffect(AppearType.SHRINK,true)]
public class ChargePopUpView : EasySmallView {
    public UITexture uit;

    public void GotoCharge()
    {
        UIManager.instance.NextMoudle(new FirstChargeController());
        GlobalManager.instance.ChargePopUpController.CloseWindow();
    }
}
