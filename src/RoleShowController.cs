/*
 * Opens and re-shows the role display panel. DoInit, holding uilocker, loads the prefab panel,
 * links view and controller, then runs InitData, OnShow and AfterShow in that order. DoShow
 * returns at once if no view exists; otherwise it starts a coroutine that calls TurnIn once, then
 * resets the view's back state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[PrefabAttr("RoleShow/Prefab_RoleShow")]
public partial class RoleShowController : EasyBaseController<RoleShowView> 
{

    public bool goToRoleSophis;
    public static object singletonLock = new object();

    public List<TempRole> tempList;
    public PlayerRole pr;
    public RoleController.GotoType gotoType;
    public List<TempRole> myOwnRoleList ;
    public List<TempRole> noMyOwnRoleList ;
    public RoleConfig roleConfig;
    public int roldType;
    public bool isHave;
    public int index;





    /// <summary>
    /// 进入界面
    /// </summary>
    public override void DoInit()
    {
        lock (uilocker)
        {
            string resourceItemName = string.Empty;
            resourceItemName = "RoleShow/Prefab_RoleShow";
            // The name is set just above, so this branch always runs.
            if (resourceItemName != string.Empty)
            {
                GameObject go = UIManager.instance.ShowPanel(resourceItemName);
                view = go.GetComponent<RoleShowView>();
                view.controller = this;
                view.InitView();
            }

            // Runs after the view is created and before the data load and show steps.
            StaticModelController.CheckHideTop(this);

            InitData();
            OnShow();
            AfterShow();
        }
    }


    IEnumerator EasyOnShowRole()
    {
        // TurnIn runs on the coroutine's first step; yield break then ends it without waiting a
        // frame.
        MonoBehaviour mb = TurnIn();
        yield break;
    }

    public override void DoShow(BaseController subMoudle, System.Object obj)
    {
        if (view == null)
        {
            return;
        }

        // The coroutine runs on the view's MonoBehaviour, so it stops if the view's object is
        // disabled or destroyed.
        view.StartCoroutine(EasyOnShowRole());
        view.OnMoveBack();
        GetView().InitBack();
    }
}
