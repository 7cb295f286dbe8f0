/*
 * Shows the player's default team as role models on slot objects in the main screen, drawn by a
 * dedicated camera, and turns clicks on those models into opening a role detail screen.
 * InitTeamData runs a coroutine that hides every slot, loads one model per nonzero role id and
 * then records a team snapshot. CheckNotOverdue compares that snapshot with the current one, so
 * callers can tell whether the shown team is stale. Each frame, Update switches the team camera on
 * or off according to the current UI view and raycasts on left clicks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIMainGameTeam : MonoBehaviour
{
    public static UIMainGameTeam Instance = null;
    public GameObject backBg;
    public List<GameObject> teamPosList;
    public GameObject teamCarmera;
    public GameObject teamBgCamera;
    public GameObject highEffectGo;
    public MeshRenderer meshRenderer;
    public bool waitme = false;
    /// <summary>
    /// Set only at the end of InitTeamRoleData, after every model has been loaded.
    /// </summary>
    string charatorSnap = string.Empty;

    public bool CheckNotOverdue()
    {
        return charatorSnap == DataHelper.ShowCurrentPDRSnap();
    }

    void Start()
    {
        Instance = this;
        meshRenderer.material.mainTexture = GameTool.LoadTextture2DCachedSwitch("UI/Common/mainbg");
        backBg.transform.localScale = GameTool.MainBgScale;
        float scale = 1f;
        GameTool.SetCarmera(teamCarmera.GetComponent<Camera>(), scale, 960f, 540f);
        if (Global.cacheStrategry.HasHighEffect()) { highEffectGo.SetActive(true); }
    }

    public void SetInstance()
    {
        Instance = this;
    }

    public void InitTeamData()
    {
        StartCoroutine(InitTeamRoleData());
    }

    private IEnumerator InitTeamRoleData()
    {
        SetTeamPosState();
        List<int> teamList = UserInstance.instance.playerExtra.playerDefaultRole.rIds;
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < teamList.Count; i++)
        {
            if (teamList[i] != 0)
            {
                // Position i in the role list maps to slot i, so teamPosList needs at least as
                // many entries as rIds. A zero id leaves its slot hidden.
                teamPosList[i].SetActive(true);
                LoadDefautRole(i, teamList[i]);
                // Waits two frames after each model, so the models are created over several frames
                // rather than all in one.
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
            }
        }
        charatorSnap = DataHelper.ShowCurrentPDRSnap();
    }

    void SetTeamPosState()
    {
        // Assumes exactly six slots; teamPosList must hold at least six entries or indexing
        // throws.
        for (byte k = 0; k < 6; ++k)
        {
            if (teamPosList[k] != null && teamPosList[k].ToString() != "null")
            {
                teamPosList[k].SetActive(false);
            }
        }
    }

    void LoadDefautRole(int index, int roleId)
    {
        foreach (Transform mitem in teamPosList[index].transform)
        {
            if (mitem != null && mitem.ToString() != "null" && mitem.name.StartsWith("M"))
            {
                GameObject.Destroy(mitem.gameObject);
            }
        }
        Debug.Log("LoadDefautRole " + index + "," + roleId);
        //切装
        GameObject roleModel = Fashion.GetFashionModel(roleId);
        GameObject mGO = (GameObject)GameObject.Instantiate(roleModel);
        mGO.GetComponent<CharactorEventListener>().isShowTinyIdle = true;
        mGO.transform.parent = teamPosList[index].transform;
        // The slot takes the bare role id as its name; the click handler parses the hit object's
        // name with Convert.ToInt32, so objects tagged "fitment" need numeric names.
        teamPosList[index].transform.name = string.Empty + roleId;
        mGO.name = "M" + roleId;
        mGO.transform.localPosition = Vector3.zero;
        mGO.transform.localScale = Vector3.one;
        mGO.transform.localRotation = Quaternion.identity;
    }

    Vector3 mousePos;
    Vector3 dir;
    void Update()
    {
        BaseController mController = UIManager.instance.getCurrUIController();
        // The team camera stays on only when there is no controller or the view is one of these
        // three; any other screen hides it.
        if (mController == null || mController.GetView() is UIMainGameView || mController.GetView() is ArmyInformationView || mController.GetView() is ChargeAndVIPView)
        {
            if (!teamCarmera.activeSelf) teamCarmera.SetActive(true);
        }
        else
        {
            if (teamCarmera != null && teamCarmera.activeSelf)
            {
                teamCarmera.SetActive(false);
            }
        }
        if (Input.GetMouseButtonDown(0) && UIManager.instance != null && UIManager.instance.getCurrUIController() != null && UIManager.instance.getCurrUIController().GetView() is UIMainGameView)
        {
            mousePos = Input.mousePosition;
            mousePos.z = 1f;
            mousePos = teamCarmera.GetComponent<Camera>().ScreenToWorldPoint(mousePos);
            dir = mousePos - teamCarmera.transform.position;
            // Aims a ray from the camera through the clicked point one unit in front of it.
            Ray ray = new Ray(teamCarmera.transform.position, dir * 9999);

            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 9999))
            {
                // A click that lands on UI is dropped even if the ray hit a model.
                if (UICamera.isOverUI == true)
                    return;
                if (hit.transform.CompareTag("fitment"))
                {
                    Int32 roleId = Convert.ToInt32(hit.transform.name);
                    Debug.LogError("id " + roleId);
                    if (roleId == 2013)
                    {
                        roleId = 3;//特殊处理 模型名为2013 点击为fashion 3
                    }
                    UIMainGameView.Instance.StartCoroutine(GotoRoleController(roleId));
                }
            }
        }
    }

    IEnumerator GotoRoleController(int id)
    {
        yield return new WaitForEndOfFrame();
        // The level and flag are checked after the frame wait. Below level 3, or while the view
        // disallows it, the click does nothing.
        if (UserInstance.UserData.level < 3 || UIMainGameView.Instance.CanClickRoleToRoleShow == false) yield break;
        Debug.LogError("id " + id);
        RoleController roleControl = new RoleController();
        roleControl.RoleId = id;
        roleControl.goToDetailRole = true;
        UIManager.instance.NextMoudle(roleControl);
    }
}
