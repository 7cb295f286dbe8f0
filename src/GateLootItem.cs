/*
 * One gate row. Assigning GateSimple fills in the mode label, the stars, the energy cost and the
 * locked overlay. Clicking an open gate opens role selection set up for that gate.
 */
using System.Collections.Generic;
using UnityEngine;

public class GateLootItem : MonoBehaviour
{
    public UILabel labGateInfo;
    public List<GameObject> startList;
    public UILabel labPower;
    public UISprite disable;

    private GateSimple gateSimple;

    public GateSimple GateSimple
    {
        get { return gateSimple; }
        set
        {
            // Mode 1 uses the first prefix and any other mode uses the second, followed by the
            // gate id.
            labGateInfo.text = (value.mode == 1 ? "精英" : "普通") + value.gateId;
            foreach (GameObject item in startList)
            {
                item.SetActive( false );
            }
            // All stars are hidden first, then the first value.star are shown; star must not
            // exceed startList.Count, or the index throws.
            for (int i = 0; i < value.star; i++)
            {
                startList[i].gameObject.SetActive( true );
            }
            labPower.text = "消耗" + value.power + "体力";
            disable.gameObject.SetActive( !value.isOpen );
            gateSimple = value;
        }
    }

    public void OnClick()
    {
        // Clicks on locked gates do nothing.
        if (gateSimple.isOpen)
        {
            var ctrl = new ChooseRoleController();
            ctrl.executeType = RoleExecuteType.PVE_PROP;
            ctrl.gateId = gateSimple.gateId;
            // common is false only for mode 1.
            ctrl.common = gateSimple.mode == 1 ? false : true;
            UIManager.instance.NextMoudle( ctrl );
        }
    }
}
