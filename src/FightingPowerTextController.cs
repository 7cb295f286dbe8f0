/*
 * Spawns a fighting-power popup: each Show call with a non-zero change creates a new
 * FightingPowerTextView from the prefab under the UI root and starts its animation, passing the
 * optional callback through.
 */
using System;
using UnityEngine;

public class FightingPowerTextController
{
    public FightingPowerTextController()
    {
    }

    public void Show(int totalPower, int addPower)
    {
        if (addPower == 0) return;
        Show(totalPower, addPower, null);
    }

    public void Show(int totalPower, int addPower, Action back)
    {
        if(addPower == 0)return;
        var view = GetView();
        if (view != null)view.InitView(totalPower, addPower, back);
        else Debug.Log("FightingPowerTextView is null");
    }

    /// <summary>
    /// Returns null when UIManager has no root object. Each call creates a new instance, so
    /// overlapping calls stack separate popups.
    /// </summary>
    private FightingPowerTextView GetView()
    {
        var parent = UIManager.getGameObject();
        if (parent == null)
        {
            return null;
        }
        var prefab = GameTool.LoadPrefabByPath("UIPrefab/Common/Prefab_FightingPowerText");
        return NGUITools.AddChild(parent, prefab).GetComponent<FightingPowerTextView>();
    }
}
