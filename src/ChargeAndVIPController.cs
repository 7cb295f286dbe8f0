/*
 * Holds gotoPanel, which ChargeAndVIPView copies into its next-panel field on init.
 */
using UnityEngine;


public class ChargeAndVIPController : EasyBaseController<ChargeAndVIPView>
{
    public ChargeAndVIPView.PanelType gotoPanel = ChargeAndVIPView.PanelType.VIP;
}
