/*
 * Lists the gates where a prop can be obtained. The controller's gate list is used if it is
 * present; otherwise the gates are requested by propId. Both paths go through GetGate, which adds
 * one row per gate and lays out the grid.
 */
using System.Collections.Generic;
using UnityEngine;

public class GateLootView : EasyBaseView<GateLootController>
{
    public UIGrid gateGrid;
    public GameObject gateItem;

    public override void InitView()
    {
        // A null or empty preset list falls back to the server query.
        if (GetController().gateList != null && GetController().gateList.Count > 0)
        {
            GetGate( GetController().gateList );
        }
        else
        {
            var req = new ReqCareer();
            req.QueryGateLoot( GetGate, GetController().propId );
        }
    }

    private void GetGate(List<GateSimple> list)
    {
        // An empty or null result shows a message and adds no rows.
        if (list == null || list.Count <= 0)
        {
            GlobalManager.instance.messageController.Show( "没有找到对应副本，重新选择道具~~(+v+)!" );
            return;
        }

        foreach (GateSimple item in list)
        {
            GameObject obj = NGUITools.AddChild( gateGrid.gameObject, gateItem );
            obj.GetComponent<GateLootItem>().GateSimple = item;
            obj.SetActive( true );
        }
        gateGrid.Reposition();
    }
}
