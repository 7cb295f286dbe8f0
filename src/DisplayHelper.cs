/*
 * Shows or hides a child named RedPoint under a given object. It does nothing if the object or the
 * child is missing, and it calls SetActive only when the state changes.
 */
using UnityEngine;

public class DisplayHelper
{
    public static void ShowRedPoint(GameObject baseGo, bool isShow)
    {
        if (baseGo != null && baseGo.ToString()!="NULL") {
            ShowRedPoint(baseGo.transform, isShow);
        }
    }

    public static void ShowRedPoint(Transform baseTrans, bool isShow)
    {
        if (baseTrans != null)
        {
            var nTrans = baseTrans.FindChild("RedPoint");
            if (nTrans == null)
            {
                return;
            }
            GameObject go = nTrans.gameObject;
            if (go != null)
            {
                if (go.activeSelf != isShow)
                {
                    go.SetActive(isShow);
                }
            }
        }
    }
}
