/*
 * Runs the outdoor part of the doll house scene: litter and repair events that can be cleared, a
 * mailbox effect, and a tree that can be watered. Awake publishes the instance through Ins. Start
 * puts the mailbox and tree into objList, and CreatLJList adds one floating object per event, so
 * SetSweepObjListVisible can toggle all of them together. A click on an event goes through
 * OnClickCleanLJ and RequestCleanData to the server callback CleanAwardCallBack; CleanAward later
 * shows the reward and counts one help use. Tree info arrives through RequestTreeCallBack or
 * RequestWateringCallBack, and the tree is rebuilt from prefabs chosen by its modelId and state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SweepManager : MonoBehaviour
{

    //1级树摆放点-9, 0, 7.3  2级树摆放点-14, 0, 12   3级树摆放点-14, 0, 12
    List<Vector3> treePosList = new List<Vector3>()
    {
        new Vector3(-9,0,7.3f),
        new Vector3(-14,0,12),
        new Vector3(-14,0,12)
    };

    /// <summary>
    /// Scale per tree model, read at index modelId-1, so modelId runs from 1 to 5; for example
    /// model 2 is scaled to 2.319136.
    /// </summary>
    List<Vector3> treeScaleList = new List<Vector3>()
    {
        new Vector3(2.854007f,2.854007f,2.854007f),
        new Vector3(2.319136f,2.319136f,2.319136f),
        new Vector3(2.115982f,2.115982f,2.115982f),
        new Vector3(2.048150f,2.048150f,2.048150f),
        new Vector3(1.799853f,1.799853f,1.799853f)
    };

    /// <summary>
    /// Height of the water quad above the tree for each modelId-1, for example model 4 places it at
    /// y = 4.
    /// </summary>
    List<float> waterPosList = new List<float>()
    {
        2.5f,3,3,4,4.09f
    };

    /// <summary>
    /// Holds the last instance to run Awake; Ins returns null before any Awake has run.
    /// </summary>
    private static SweepManager _instace = null;
    public static SweepManager Ins
    {
        get
        {
            return _instace;
        }
    }
    void Awake()
    {
        _instace = this;
        // Created in Awake rather than Start because both Start and CreatLJList append to it.
        objList = new List<GameObject>();
    }
    public List<GameObject> effectList;
    public GameObject emailEffect;
    const string path_otherModel = "DollHouse/OtherModel/";
    const string path_fxs = "DollHouse/Fxs/";

    /// <summary>
    /// True while a clean animation runs, from CleanAwardCallBack until CleanAward.
    /// </summary>
    public bool isCleaning;
    private List<Award> award;

    public DollHouseInviteInfo dTimes;//今天剩余时间
    public DollHouseRedPointInfo drp;//红点信息

    public GameObject Tree;
    public List<GameObject> objList;
    public List<DollHouseEventInfo> dei;
    /// <summary>
    /// The event object waiting for the server reply to a clean request.
    /// </summary>
    public SweepGameObject tmpSm;

    void Start()
    {
        // The mailbox and the tree take slots 0 and 1 of objList; the code below moves slot 0 by
        // its index.
        objList.Add(emailEffect.transform.parent.gameObject);
        objList.Add(Tree);
        //第二第三 邮箱位置不一样
        if (MangeDollHouse.addressId > 1)
        {
            Vector3 pos = objList[0].transform.localPosition;
            // Address 3 puts the mailbox at z = 12.33 and address 2 at z = 11.85; address 1 keeps
            // its scene position.
            pos.z = MangeDollHouse.addressId == 3 ? 12.33f : 11.85f;
            objList[0].transform.localPosition = pos;
        }
    }
    void Update()
    {
    }

    void CreateSweepDetails(DollHouseEventInfo dei, int ljIndex)
    {
        // Event type 2 uses the second effect prefab; every other type uses the first.
        int index = dei.eventType == 2 ? 1 : 0;
        GameObject obj = GameObject.Instantiate(Ins.effectList[index]);
        obj.transform.parent = MainDollHouseView.Instance.curFloor.transform;
        // The parent that takes effect is the litter anchor for ljIndex, and the local position is
        // then reset to that anchor's origin.
        obj.transform.parent = MangerPos.Ins.GetLjTransform(ljIndex);
        obj.transform.localPosition = Vector3.zero;
        Vector3 pos = Vector3.zero;
        obj.name = dei.eventId + "";
        obj.transform.localScale = Vector3.one * 2.3f;
        objList.Add(obj);
        //添加浮动
        TweenPosition tween = obj.AddComponent<TweenPosition>();
        // Bobs 0.2 units above and below the anchor origin, taking 1.2 seconds for each direction.
        tween.from = new Vector3(pos.x, pos.y - 0.2f, pos.z);
        tween.to = new Vector3(pos.x, pos.y + 0.2f, pos.z);
        tween.duration = 1.2f;
        tween.style = UITweener.Style.PingPong;
        tween.PlayForward();

        Transform childTransfom = obj.transform.FindChild("qingjietu");
        // Both the object and its qingjietu child are named after eventId, because OnClickCleanLJ
        // reads the id back from the name of the clicked transform.
        childTransfom.name = dei.eventId + "";
        obj.SetActive(true);

        // The icon texture loads asynchronously, so the event is visible before its picture
        // arrives.
        DbUtil.LoadResourceTexture(MangeDollHouse.texturePath + dei.iconid, (t) =>
        {
            childTransfom.GetComponent<MeshRenderer>().material.mainTexture = t;
        });
    }


    public void CreatLJList(List<DollHouseEventInfo> list,DollHouseInviteInfo dTimes, DollHouseRedPointInfo drp)
    {

        // A null or empty list leaves dTimes, drp and the scene unchanged.
        if (list == null || list.Count == 0) { return; }
        this.dTimes = dTimes;
        this.drp = drp;
        int addIndex = 0;
        for (int i = 0; i < list.Count; i++)
        {
            DollHouseEventInfo info = list[i];
            // eventHouseId is a slot number per address. Address 1 always uses 1. Address 2 gives
            // 1, 2, 3 and then 2 for every later event. Address 3 gives 1 to 4 and then 1 for
            // every later event.
            switch (MangeDollHouse.addressId)
            {
                case 1://第一处固定给1。其余类推 由addIndex决定   id 1 出现在给位置1 
                    info.eventHouseId = 1;
                    break;
                case 2:
                    addIndex = i > 2 ? 2 : i + 1;
                    info.eventHouseId = addIndex;
                    break;
                case 3:
                    addIndex = i > 3 ? 1 : i + 1;
                    info.eventHouseId = addIndex;
                    break;
            }
        }

        dei = list;

        int index = 0;
        foreach (DollHouseEventInfo item in list)
        {
            // Objects are placed on anchors by their order in the list, not by eventHouseId.
            CreateSweepDetails(item, index);
            index++;
        }

        MainDollHouseView.Instance.label_helpCnt.text = dTimes.nowCount + "/" + dTimes.maxCount;
        //检查邮箱
        if (MainDollHouseView.Instance != null && !MainDollHouseView.Instance.GetController().isMyself)
        {
            emailEffect.SetActive(false);
        }
        else
        {
            emailEffect.SetActive(true);
            MainDollHouseView.Instance.SetAllRedPointState();
        }
    }
    public void OnClickCleanLJ(Transform clickTransfom)
    {
        // int.Parse throws if the clicked transform's name is not a number, so only objects named
        // by CreateSweepDetails should reach this point.
        int id = int.Parse(clickTransfom.name);
        DollHouseEventInfo info = dei.Find(a => a.eventId == id);
        if (info == null)
        {
           return;
        }
        // The SweepGameObject sits on the parent, which matches the child click target set up in
        // CreateSweepDetails.
        SweepGameObject sm = clickTransfom.parent.GetComponent<SweepGameObject>();
        if (sm == null)
        {
            return;
        }

        switch (info.eventType)
        {
            // The owner can clear a type 1 event with no limit, while a visitor needs at least one
            // help use left.
            case 1:
                if (!MainDollHouseView.Instance.GetController().isMyself)
                {
                    if (Ins.dTimes != null && Ins.dTimes.nowCount <= 0)
                    {
                        GlobalManager.instance.msgToastController.Show("今日帮助次数已用完...");
                        return;
                    }
                }
                RequestCleanData(id, sm);
                break;
            case 2:
                // For type 2 the owner gets an invite dialog instead of clearing; only visitors
                // with uses left send the request.
                if (MainDollHouseView.Instance.GetController().isMyself)
                {
                    GlobalManager._instance.messageController.Show("Tips", "维修需要邀请朋友帮助,和朋友一起获得高额奖励友情勋章X10", "邀请", "取消", () =>
                    {
                        MainDollHouseView.Instance.InitInviateFriendInfo(id);
                    }, null);
                    return;
                }
                else
                {
                    if (Ins.dTimes != null && Ins.dTimes.nowCount <= 0)
                    {
                        GlobalManager.instance.msgToastController.Show("今日帮助次数已用完...");
                        return;
                    }

                }
                RequestCleanData(id, sm);
                break;
        }
    }

    void RequestCleanData(int id, SweepGameObject sm)
    {
        // The reply carries only awards, so the target object is kept in tmpSm until
        // CleanAwardCallBack uses it.
        tmpSm = sm;
        new ReqDollHouseEvent().HandleEvent(CleanAwardCallBack, id);
    }

    void CleanAwardCallBack(List<Award> award)
    {
        this.award = award;
        // Starts the bubble and the clean animation; isCleaning stays true until CleanAward runs.
        isCleaning = true;
        tmpSm.paopaoObj.SetActive(true);
        tmpSm.ClickCleanLj();
        tmpSm.isChangeAlpha = true;
    }

    public void CleanAward()
    {//显示奖励界面
        isCleaning = false;
        if (this.award != null)
        {
            List<Award> al = new List<Award>();
            // Only the first award is shown, and an empty list throws at this line.
            al.Add(award[0]);
            GlobalManager._instance.messageItemController.Show(al);
            //这里修改一下次数，开启时前端进行计数 
            dTimes.nowCount -= 1;
            MainDollHouseView.Instance.label_helpCnt.text = dTimes.nowCount + "/" + dTimes.maxCount;
        }
    }

    public DollHouseTreeInfo dhTreeInfo;
    public DollHouseTreeInfo old_dhTreeInfo;
    public Award wateAward;
    public List<TinyDollHouseTreeInfo> previeList;
    public Camera camera_lj;

    public void RequestTreeCallBack(DollHouseTreeInfo dht, List<TinyDollHouseTreeInfo> tdht)
    {
        if (dht != null)
        {
            previeList = tdht;
            dhTreeInfo = dht;
            // A null tree info keeps the previous tree and preview list.
            UpdateTreeState();
        }
    }

    /// <summary>
    /// 更新树的状态
    /// </summary>
    public void UpdateTreeState()
    {
        AddTreeByLv();
    }

    //树-到场景中
    private void AddTreeByLv()
    {
        // Removes the previous tree model so that a single Tree_Tree child is rebuilt.
        Transform delTF = Tree.transform.FindChild("Tree_Tree");
        if (delTF != null) { GameObject.Destroy(delTF.gameObject); } 

        // The position is read at addressId-1, so addresses run from 1 to 3; addresses 2 and 3
        // share the same spot.
        Tree.transform.localPosition = treePosList[MangeDollHouse.addressId-1];//树的位置 
        // The model prefab name follows modelId, for example modelId 3 loads Tree_3.
        GameObject treePrefab = GameObject.Instantiate(GameTool.LoadPrefabByPath(path_otherModel + "Tree_" + dhTreeInfo.modelId));
        treePrefab.SetActive(true);
        treePrefab.transform.parent = Tree.transform;
        treePrefab.name = "Tree_Tree";
        treePrefab.transform.localPosition = Vector3.zero;
        treePrefab.transform.localScale = treeScaleList[dhTreeInfo.modelId-1];
        AddTreeEffect();

        //为水添加特效 与XML无关 且从 当前对象判断
        if (drp != null && drp.watering)
        {
            AddWaterEffect("Water_Quad");
        }
    }

    //效果-到场景中
    public void AddTreeEffect()
    {

        // The effect prefab follows model and state, for example modelId 2 with state 1 loads
        // LV2_1.
        string fxName = "LV" + dhTreeInfo.modelId + "_" + dhTreeInfo.state;

        //删除之前的特效
        Transform tf = Tree.transform.FindChild("TreeEffect");
        if (tf != null) { GameObject.Destroy(tf.gameObject); }


        GameObject obj = GameObject.Instantiate(GameTool.LoadPrefabByPath(path_fxs + fxName));
        obj.transform.name = "TreeEffect";
        obj.transform.parent = Tree.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.SetActive(true);
    }
    
    //销毁水特效
    IEnumerator OnDestry(GameObject go)
    {
        // Lets the watering effect play for two seconds before deciding what to show.
        yield return new WaitForSeconds(2);
        GameObject.Destroy(go);
        go = null;
        if (MainDollHouseView.Instance.GetController().isMyself)
        {
            // The owner sees the tree upgrade window when modelId went up, and a toast otherwise.
            if (old_dhTreeInfo.modelId < dhTreeInfo.modelId)//树升级
            {
                GetSingleRoleConroller gsrc = new GetSingleRoleConroller();
                gsrc.type = GetSingleType.Tree;//打开树升级界面  
                UIManager.instance.NextMoudleForNewWin(gsrc);
            }
            else
            {//浇水完成 提示
                GlobalManager.instance.msgToastController.Show("浇水成功.....");
            }

        }
        else
        {
            // A visitor is shown the watering award once; clearing wateAward keeps it from showing
            // again.
            if (dhTreeInfo != null && wateAward != null)
            {
                List<Award> award = new List<Award>() { wateAward };
                GlobalManager._instance.messageItemController.Show(award);
                wateAward = null;
            }
        }
        // Rebuilds the tree, its effect and, if the flag is still set, the water quad from the new
        // dhTreeInfo.
        UpdateTreeState();
    }
    //水效果-到场景中
    public void AddWaterEffect(string name)
    {
        // Both water effects are named Water, so each new one replaces the existing one.
        Transform tf = Tree.transform.FindChild("Water");
        if (tf != null) { GameObject.Destroy(tf.gameObject); }

        GameObject obj = GameObject.Instantiate(GameTool.LoadPrefabByPath(path_fxs + name));
        obj.transform.name = "Water";
        obj.transform.parent = Tree.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.SetActive(true);

        if (name.Equals("Water_Quad"))
        {
            // Kept so that LateUpdate can turn it toward the main camera every frame.
            waterQuad = obj;
            Vector3 pos = Vector3.zero;
            pos.y = waterPosList[dhTreeInfo.modelId - 1];
            obj.transform.localPosition = pos;
            obj.transform.localScale = Vector3.one * 0.58f;
        }

        if (name.Equals("Water"))
        {
            // The one-shot Water effect removes itself and finishes the watering in OnDestry.
            StartCoroutine(OnDestry(obj));
        }
    }

    public void GoToTreeView()
    {
        GlobalManager.instance.CoinTreeController.Show();
    }
    private GameObject waterQuad;
    private void LateUpdate()
    {
        if (waterQuad != null)
        {
            // Runs after Update, so the quad faces the camera's final position for the frame.
            waterQuad.transform.LookAt(Camera.main.transform);
        }
    }

    public void SetSweepObjListVisible(bool state)
    {
        foreach (GameObject obj in objList)
        {
            obj.SetActive(state); ;
        }
    }

    /// <summary>
    /// 浇水回调
    /// </summary>
    /// <param name="dht">Dht.</param>
    /// <param name="award">Award.</param>
    public void RequestWateringCallBack(DollHouseTreeInfo dht, Award award)
    {
        if (dht != null)
        {
            // The previous info is kept so OnDestry can tell whether the tree levelled up.
            old_dhTreeInfo = dhTreeInfo;
            dhTreeInfo = dht;
            wateAward = award;
            // drp must be non-null here; clearing watering stops the rebuild from adding the water
            // quad again.
            drp.watering = false;
            SweepManager.Ins.AddWaterEffect("Water");
        }
    }


}
