/*
 * Shows one strength-guide entry built from a WantStrong record and sends its click to the screen
 * that entry names. Init fills the icon and text, resizes the TIPS_BUFF entry and stores the
 * module string as the button's click parameter. OpenClick reads that parameter back and either
 * opens another module through UIManager or GotoHelper, or shows the baseInfo or AttrInfo panel in
 * place. OnClickInfoMask hides whichever panel was clicked. The button's click parameter is the
 * only state passed between Init and OpenClick.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class StrongItem : MonoBehaviour {

    public StrongView view;

    public UISprite scrollviewItem;

    public UITexture itemIcon;

    public UILabel itemDesc;

    public UISprite openButton;

    public UISprite gotoSprite;// goto detail

    public GameObject baseInfo;

    public GameObject AttrInfo;

    /// <summary>
    /// One SHRINK effect instance is shared by both info panels, for showing and hiding.
    /// </summary>
    AppearEffect ae = new AppearEffect(AppearType.SHRINK);
    /// <summary>
    /// Prefix joined to WantStrong.icon, so icon "x" loads "Icos/Module/x".
    /// </summary>
    public static string path = "Icos/Module/";

    /// <summary>
    /// Calls Trim and IndexOf on sit.module, so the record's module must not be null.
    /// </summary>
    public void Init(WantStrong sit)
    {
        itemIcon.mainTextureLater = path+ sit.icon;
        itemDesc.text = sit.description;

        // 监听
        UIEventListener.Get(openButton.gameObject).onClick = OpenClick;
        // OpenClick reads the module back from this parameter to choose where to go.
        UIEventListener.Get(openButton.gameObject).parameter = sit.module;

        string way = sit.module;
        // The TIPS_BUFF entry is made taller (188 for the row, 200 for the text); StrongView moves
        // this entry 40 units further down to leave room.
        if (way.Trim().CompareTo("TIPS_BUFF")==0)
        {
            scrollviewItem.GetComponent<UIWidget>().height = 188;
            itemDesc.GetComponent<UIWidget>().height = 200;  
        }

        
        // "TIPS_BUFF" has '_' at index 4, so it gets the "detail" sprite; "ROLE" gives -1 and a
        // module beginning with '_' gives 0, and both keep their sprite.
        int temp = way.IndexOf("_");
        if (temp>0)
        {
            gotoSprite.spriteName = "detail";
        }
        

    }

    /// <summary>
    /// Handles the open button; go is the button, so its listener holds the module string that Init
    /// set.
    /// </summary>
    void OpenClick(GameObject go)
    {
        string way = (string)UIEventListener.Get(go).parameter;
        Debug.Log("OPEN way == "+way);		
        // Matches on the trimmed module; a string no case lists does nothing after the log line.
        switch (way.Trim())
        {
            case "MAGICSHOP":
                UIManager.instance.NextMoudle(new TenLuckyDrawController());
                break;
            // Passes null to OnClickCompound, while ROB passes a controller it has set up.
            case "COMBINE":
                new GotoHelper(this).OnClickCompound(null);
                break;
            // Each ROLE* case builds a new RoleController with isAutoSelectRole set and a gotoType
            // for its tab; ROLESOPH also sets goToSophi.
            case "ROLESOPH":
                RoleController role = new RoleController();
                role.isAutoSelectRole = true;
                role.goToSophi = true;
                role.gotoType = RoleController.GotoType.SOPHI;
                UIManager.instance.NextMoudle(role);
                break;
            case "ROLEEQUIP":
                RoleController role1 = new RoleController();
                role1.isAutoSelectRole = true;
                role1.gotoType = RoleController.GotoType.EQUIP;
                UIManager.instance.NextMoudle(role1);
                break;
            case "ROLEEXP":
                RoleController role2 = new RoleController();
                role2.isAutoSelectRole = true;
				role2.gotoType=RoleController.GotoType.LEVELUP;
                UIManager.instance.NextMoudle(role2);
                break;
            case "ROLESKILL":
                RoleController role3 = new RoleController();
                role3.isAutoSelectRole = true;
                role3.gotoType = RoleController.GotoType.SKILL;
                UIManager.instance.NextMoudle(role3);
                break;
            case "ROLE":
                RoleController role4 = new RoleController();
                role4.isAutoSelectRole = true;
                role4.gotoType = RoleController.GotoType.GRADE;
                UIManager.instance.NextMoudle(role4);
                break;
            // CHARGE, ROLERELATION and TIPS_FACE open through NextMoudleForNewWin, while the other
            // module cases use NextMoudle.
            case "CHARGE":
                ChargeAndVIPController chargcon = new ChargeAndVIPController();
                chargcon.gotoPanel = ChargeAndVIPView.PanelType.CHARGE;
                UIManager.instance.NextMoudleForNewWin(chargcon);
                break;
            case "ROB":
                // isDefalut is turned off and type is set to 8 before the controller goes to
                // GotoHelper.
                CompoundController cc = new CompoundController();
                cc.isDefalut = false;
                cc.type = 8;
                new GotoHelper(this).OnClickCompound(cc);
                break;
            case "RADAR":
                new GotoHelper(this).OnClickRadar();
                break;
            case "DOLLHOUSE":
                new GotoHelper(this).OnClickDollHouse();
                break;
            case "HOUSEITEM":
                new GotoHelper(this).OnClick_HouseItem(null);
                break;
            case "ROLERELATION":
                RoleController relationcon = new RoleController();
                relationcon.isAutoSelectRole = true;
                relationcon.gotoType = RoleController.GotoType.RELATION;
                UIManager.instance.NextMoudleForNewWin(relationcon);
                break;
            case "ROLESHIFT":
                RoleController shiftrole = new RoleController();
                shiftrole.isAutoSelectRole = true;
                shiftrole.gotoType = RoleController.GotoType.SHIFT;
                UIManager.instance.NextMoudle(shiftrole);
                break;
            case "ROLEGARMENT":
                RoleController garmentrole = new RoleController();
                garmentrole.isAutoSelectRole = true;
                garmentrole.gotoType = RoleController.GotoType.FASHION;
                UIManager.instance.NextMoudle(garmentrole);
                break;
            case "LINEUP":
                UIManager.instance.NextMoudle(new PreFightController());
                break;
            case "TIPS_FACE":
                ArmyInformationController ai = new ArmyInformationController();
                // Before opening, the close override is set to the controller's own DefaultClose
                // and defalutPanel to 2.
                ai.OverrideClickClose = ai.DefaultClose;
                ai.defalutPanel = 2;
                UIManager.instance.NextMoudleForNewWin(ai);
                break;
            case "TIPS_ELEMENT":
                // The two TIPS_ cases open a panel inside this entry instead of moving to another
                // module.
                ae.EasyTurnIn(baseInfo);
                break;
            case "TIPS_BUFF":
                ae.EasyTurnIn(AttrInfo);
                break;
        }
    }

    IEnumerator MainDollHouse()
    {
        yield return new WaitForEndOfFrame();

        int addressId = UserInstance.instance.playerExtra.dollHouseList[0].addressId;
        UIManager.instance.CrossScenceLoading((LandLoadingController llc) =>
        {
            LoadingManager.instance.XMove(0.1f);

            LoadingManager.instance.XMove(0.15f);

            Global.cacheStrategry.ReleaseMemForIntoDollhouse();
            LoadingManager.instance.XMove(0.25f);
            UIManager.NowTime("CrossScenceLoading start");
            llc.startLoading = (a) =>
            {
                return;
            };
            MainDollHouseController mc = new MainDollHouseController();
            mc.isIntoSuit = true;
            llc.nextModule = mc;
            llc.autoFinish = false;
        }, "DollHouse" + addressId, 0.4f);
    }

    /// <summary>
    /// Any object other than baseInfo closes AttrInfo.
    /// </summary>
    public void OnClickInfoMask(GameObject go)
    {
        if (go == baseInfo)
        {
            ae.EasyTurnOut(baseInfo);
        }
        else {
            ae.EasyTurnOut(AttrInfo);
        }
            
    }
}
