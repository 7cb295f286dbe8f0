/*
 * Creates a fresh toast prefab under the UI root on every call; the toast then animates and
 * destroys itself, so nothing is reused between toasts.
 */
using UnityEngine;
using System;

public class MsgToastController {
    public void Show(string content)
    {
        Log.b(content);
        Show(content, null);
    }

    public void Show(string content, System.Action back)
    {
        var view = getView();
        if (view != null)
        {
            view.InitView(content, back);
        }
        else
        {
            UnityEngine.Debug.Log(" MsgToastController view is null");
        }
    }

    MsgToastView getView()
    {
        GameObject go = UIManager.getGameObject();
        // With no UI root the toast is skipped and only logged.
        if (go == null)
            return null;

        GameObject prefab = GameTool.LoadPrefabByPath("UIPrefab/Common/Prefab_Messager_Toast");

        return NGUITools.AddChild(go, prefab).GetComponent<MsgToastView>();
    }
}
