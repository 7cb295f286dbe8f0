/*
 * Holds the lineup scene's state. dictRoleMange maps slot index to role id and is kept in step
 * with PreFightView.Instance.joinRoles.rIds, and each slot Transform holds a model child named "M"
 * plus the role id. Other scripts reach it through the static Instacne, which is set only when
 * SetInstance is called. Placing a role (ChangeRoleJoinPos) or swapping two slots (DoMoveRoleData)
 * updates both maps and then UpdateJoinTeamState, which sets each slot's empty and full effects
 * from rIds. Each frame, LateUpdate keeps the main and background cameras active only while one of
 * three views is current.
 */
using UnityEngine;
using System.Collections.Generic;

public class MangPrefight : MonoBehaviour
{
    public Camera camera;

    public GameObject parent;

    public List<Transform> posTransform;

    /// <summary>
    /// Slot index to role id; a role id of 0 counts as an empty slot in UpdateJoinTeamState.
    /// </summary>
    public Dictionary<int, int> dictRoleMange = new Dictionary<int, int>();

    public List<GameObject> joinTeamList;

    public List<GameObject> emptyPosFx;

    public List<GameObject> fullPosFx;

    public Transform roleRelateTrans;

    public Camera mainCamera;

    public static MangPrefight Instacne;

    public Camera bgCamera;

    public Camera frontCamera;

    void Start()
    {
        GameTool.SetCarmera(mainCamera, 1, 960f, 540f);
        GameTool.SetCarmera(frontCamera, 1, 960f, 540f);
    }

    public void SetInstance()
    {
        // Instacne stays null until this runs, which is why PreFightItem checks it before use.
        Instacne = this;
    }

    /// <summary>
    /// Adds or overwrites keys 0 to Count - 1 from rIds; keys beyond that range are left in place.
    /// </summary>
    public void InitRoleMange()
    {
        for (int i = 0; i < PreFightView.Instance.joinRoles.rIds.Count; i++)
        {
            if (!dictRoleMange.ContainsKey(i))
            {
                dictRoleMange.Add(i, PreFightView.Instance.joinRoles.rIds[i]);
            }
            else
                dictRoleMange[i] = PreFightView.Instance.joinRoles.rIds[i];
        }
    }

    /// <summary>
    /// Only a slot already in the map changes. With slot 2 holding role 5 and roleId 7, child "M5"
    /// is destroyed and slot 2 becomes 7 in both maps. For an unmapped slot, the sound and state
    /// refresh still run.
    /// </summary>
    public void ChangeRoleJoinPos(int index, int roleId)
    {
        int oldRoleId = 0;
        if (dictRoleMange.ContainsKey(index))
        {
            oldRoleId = dictRoleMange[index];
            Transform tran = posTransform[index].FindChild("M" + oldRoleId);
            if (tran != null)
            {
                Transform.Destroy(tran.gameObject);
                tran = null;
            }
            dictRoleMange[index] = roleId;
            PreFightView.Instance.joinRoles.rIds[index] = roleId;

        }
        // Role 7 plays "RoleTag/S7_1_2".
        GameTool.PlaySoundEffect("RoleTag/S" + roleId + "_1_2");
		UpdateJoinTeamState();
    }

    /// <summary>
    /// Both lookups run before any write, so each slot's old id survives the swap. With slot 0
    /// holding 4 and slot 2 holding 6, slot 0 becomes 6 and slot 2 becomes 4. An unmapped slot
    /// reads as 0, so its partner becomes empty.
    /// </summary>
    public void DoMoveRoleData(int selectIndex, int colIndex, int roleId, Transform selctTrans)
    {
        int oldRoleId = 0;
        int colRoelId = 0;
        Transform trans = GetTransformByIndex(selectIndex, out oldRoleId);
        Transform colRoleTrans = GetTransformByIndex(colIndex, out colRoelId);
        dictRoleMange[selectIndex] = colRoelId;
        dictRoleMange[colIndex] = oldRoleId;
        PreFightView.Instance.joinRoles.rIds[selectIndex] = colRoelId;
        PreFightView.Instance.joinRoles.rIds[colIndex] = oldRoleId;
        if (trans != null)
        {
            PreFightView.Instance.ModofyRoleProperty(colIndex, trans.gameObject);
            PreFightView.Instance.InitRoleInfor(colIndex, oldRoleId);
        }
        if (colRoleTrans != null)
        {
            PreFightView.Instance.ModofyRoleProperty(selectIndex, colRoleTrans.gameObject);
            PreFightView.Instance.InitRoleInfor(selectIndex, colRoelId);
        }
        UpdateJoinTeamState();
    }

    /// <summary>
    /// Returns a null Transform with roleId 0 when the slot is not mapped; it returns null with the
    /// mapped id when no matching model child exists.
    /// </summary>
    public Transform GetTransformByIndex(int index, out int roleId)
    {
        Transform tran = null;
        int attachRId = 0;
        if (dictRoleMange.ContainsKey(index))
        {
            attachRId = dictRoleMange[index];
            tran = posTransform[index].FindChild("M" + attachRId);
        }
        roleId = attachRId;
        return tran;
    }

    public void UpdateJoinTeamState()
    {
        for (int i = 0; i < PreFightView.Instance.joinRoles.rIds.Count; i++)
        {
            // joinTeamList, emptyPosFx, fullPosFx and prefightRoleItem are indexed in parallel
            // with rIds and need at least as many entries.
            bool state = PreFightView.Instance.joinRoles.rIds[i] == 0 ? true : false;
            joinTeamList[i].SetActive(state);
            emptyPosFx[i].SetActive(state);
            fullPosFx[i].SetActive(!state);
            PreFightView.Instance.prefightRoleItem[i].gameObject.SetActive(!state);
        }
    }

    void LateUpdate()
    {
        if ((UIManager.instance.getCurrUIController().GetView() is PreFightView) || UIManager.instance.getCurrUIController().GetView() is SingleRoleInfoView 
            || (UIManager.instance.getCurrUIController().GetView() is LuckyChanceView))
        {
            UpDataCameraState(true);
        }
        else
        {
            UpDataCameraState(false);
        }
    }

    void UpDataCameraState(bool state)
    {
        if (mainCamera == null || bgCamera == null)
            return;
        // Returns if either camera is already in the target state. With the main camera active,
        // the background camera inactive and state true, nothing changes.
        if (mainCamera.gameObject.activeSelf == state || bgCamera.gameObject.activeSelf == state)
            return;
        mainCamera.gameObject.SetActive(state);
        bgCamera.gameObject.SetActive(state);
    }

}
