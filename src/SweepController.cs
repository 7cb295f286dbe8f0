/*
 * Requests a dungeon sweep from the server and shows the returned battle results in a sweep
 * window. Req stores the gate, round count, elite flag, callback and current exp, then calls
 * MultiWipe for more than one round and Wipe otherwise. Both replies lead to GetSweepRet, which
 * goes through GlobalManager.instance.sweepController rather than the object that sent the
 * request, so the stored state is read from that controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[PrefabAttr("UIPrefab/Common/Prefab_Sweep")]
public class SweepController : EasySmallController<SweepView>
{
    public const string prefabPath = "UIPrefab/Common/Prefab_Sweep";
    private int gateId;
    private int round;
    private bool isElite;
    private System.Action back;
    private int curExpValue = 0;
    private string strTitle = "Dungeon sweep";
    /// <summary>
    /// 扫荡UI入口
    /// </summary>
    /// <param name="back"></param>

    public void Req(System.Action back, int gateId, bool isElite, int round = 1)
    {
        this.gateId = gateId;
        this.round = round;
        this.isElite = isElite;
        this.back = back;
        curExpValue = UserInstance.instance.USER_DATA.exp;
        ReqBattle req = new ReqBattle();

        // The elite flag is sent as 1 or 0.
        if (round > 1)
        {
            //多次扫荡
            req.MultiWipe(GetSweepRet, gateId, isElite ? 1 : 0, round);
        }
        else
        {
            //单一扫荡
            req.Wipe(GetSweepRetOne, gateId, isElite ? 1 : 0);
        }
    }
    

    /// <summary>
    /// 服务器返回的结果
    /// </summary>
    /// <param name="bf">Battle field.</param>
    public static void GetSweepRetOne(BattleField bf)
    {
        // The static overload wraps a single result in a list; the instance overload also sets the
        // title when it is given and resets round to 1.
        List<BattleField> list = new List<BattleField>();
        list.Add(bf);
        GetSweepRet(list);
    }

    public void GetSweepRetOne(BattleField bf,string title)
    {
        if(!string.IsNullOrEmpty(title))
        {
            strTitle = title;
        }
        round = 1;
        List<BattleField> list = new List<BattleField>();
        list.Add(bf);
        GetSweepRet(list);
    }
    private static void GetSweepRet(List<BattleField> list)
    {
        GlobalManager.instance.sweepController.ShowData(list);
    }

    private void ShowData(List<BattleField> list)
    {
        UIManager.instance.StartCoroutine(ShowAwardList(list));
    }

    private IEnumerator ShowAwardList(List<BattleField> list)
    {
        // An empty list or a null first result shows a failure toast, and no window is created.
        if (list == null || list.Count <= 0 || list[0] == null)
        {
            Debug.LogError("ShowData  list is null ");
            GlobalManager.instance.msgToastController.Show("扫荡失败请重试");
            yield break;
        }
        SweepView sv = CreateView();
        // The view is initialised with the stored state before the results are passed to it.
        sv.Init(back, gateId, isElite, round,strTitle,curExpValue);
        ShowWindow();
        sv.GetSweepRet(list);
        if (GateSlectView.Instacne != null)
        {
            GateSlectView.Instacne.isBuilding = false;
        }
    }

    public override SweepView CreateView()
    {
        // Returns null when there is no UI root object; otherwise the prefab is added under that
        // root, and the view is stored in goView and returned.
        GameObject pare = UIManager.getGameObject();
        if (pare == null) return null;
        GameObject prefab = GameTool.LoadPrefabByPath(prefabPath);
        this.goView = NGUITools.AddChild(pare, prefab).GetComponent<SweepView>();
        return this.goView;
    }
}
