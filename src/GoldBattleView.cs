/*
 * Builds the challenge screen from the controller's challenge definition. It sets the title and
 * advice text, adds the recommended role heads, and requests the player's progress; the reply
 * callback fills five gate slots, the remaining-attempts label and the loot row for the player's
 * level tier. A null definition or a null reply falls back to five zero-star slots. The file also
 * holds a sprite holder that renders one Award, and the opening guide cutscene. The cutscene
 * reveals typewriter panels on a cumulative timer, lets taps finish or skip them, and then loads
 * the main scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GoldBattleView : EasyBaseView<GoldBattleController> {

    public UIGrid gateGrid;
    public UIGrid propGrid;
    public UILabel label_RemaiNum;
    public GameObject gateItem;
    public GameObject propItem;
    public ChallengeDefine challengeDefine;

    //攻略
    public GameObject advicPanel;
    public UILabel advicInfo;
    public UIGrid advicGrid;
    public GameObject headItem;

    //奖励预览
    public GameObject rewardPanel;
    public UIGrid rewardGrid;
    public GameObject rewarPropItem;

    public UILabel title;

    /// <summary>
    /// Last challenge reply, stored by GetChallengeInfo; it stays null on the fallback path.
    /// </summary>
    public ChallengeInfo ci;

    public override void InitView() {
        StaticModelController.Create();
        // Placeholder count, replaced by the real remaining/limit text once GetChallengeInfo
        // receives a reply.
        label_RemaiNum.text = "(每日零点重置)今日剩余次数 0/0";
        // challengeDefine comes from the controller; when it is null the title and advice keep
        // their prefab text and the screen falls back to ErrorInit.
        challengeDefine = GetController().challengeDefine;

        if (challengeDefine != null) {
            title.text = challengeDefine.name;

            advicInfo.text = challengeDefine.advice;
        }

        //攻略
        if (challengeDefine != null && !string.IsNullOrEmpty(challengeDefine.roleAdvice)) {
            // Entries are comma separated and any entry that does not parse as an integer is
            // skipped, so "101,,x,102" yields two heads.
            string[] arr = challengeDefine.roleAdvice.Split(',');

            foreach (string s in arr) {
                int id;
                if (int.TryParse(s, out id)) {
                    GameObject go = NGUITools.AddChild(advicGrid.gameObject, headItem);
                    go.name = id.ToString();
                    go.SetActive(true);
                    go.transform.FindChild("HeadIco").GetComponent<UITexture>().mainTextureLater = GameTool.GetTextureByItemId(id, true);
                    // Element and class icons are set only when the id has a RoleConfig; otherwise
                    // the prefab's default sprites remain.
                    RoleConfig config = XmlSysConfig.RoleList.Find(a => a.id == id);
                    if (config != null) {
                        go.transform.FindChild("element").GetComponent<UISprite>().spriteName = "element_" + config.element;
                        go.transform.FindChild("class").GetComponent<UISprite>().spriteName = "class_" + config.roleClass;
                    }
                    UIEventListener.Get(go).onPress = GlobalManager.instance.commTipsController.Show;
                    // The tip parameter is the id followed by ",0", while loot icons in InitAward
                    // pass ",1" to the same tips handler.
                    UIEventListener.Get(go).parameter = go.name + ",0";
                }
            }
            // Called after all heads are added so the grid lays out every child once.
            advicGrid.Reposition();
        }

        //请求活动信息
        if (challengeDefine != null) {
            ReqPVEChallenge pveReq = new ReqPVEChallenge();
            // GetChallengeInfo runs as the callback, so gate slots, the attempts label and the
            // loot row appear only after the reply arrives.
            pveReq.QueryChallengeInfo(GetChallengeInfo, challengeDefine.gateId);
        }
        else {
            ErrorInit();
        }

        //检查是否显示金币引导
        if (challengeDefine != null && challengeDefine.module == "Gold") {
            UserInstance.CheckSubGuide(23);
        }
        else if (challengeDefine != null && challengeDefine.module == "Exp") { 
            UserInstance.CheckSubGuide(24);
        }

        //检查引导
        if (NewbieGuideView.Open()) {
            NewbieGuideView.Instance.goldBattleView = this;
        }
    }

    /// <summary>
    /// 网络请求出错
    /// </summary>
    private void ErrorInit() {
        // Five zero-star slots so the screen still shows gates without a reply; challengeDefine
        // may be null on this path and is passed through as is.
        for (int i = 0; i < 5; i++) {
            //创建栏位
            GameObject item = NGUITools.AddChild(gateGrid.gameObject, gateItem);
            item.SetActive(true);
            GoldBattleItem goldBattleItem = item.GetComponent<GoldBattleItem>();

            goldBattleItem.Init(0, i, challengeDefine, this);
        }
    }

    /// <summary>
    /// 获取活动信息以后初始化界面
    /// </summary>
    /// <param name="ci"></param>
    private void GetChallengeInfo(ChallengeInfo ci) {
        // A null reply takes the same fallback as a missing definition, and ci stays unset.
        if (ci == null) {
            ErrorInit();
            return;
        }

        this.ci = ci;
        // Remaining attempts are the limit minus attempts used: timesLimit 3 with times 1 shows
        // "2/3".
        label_RemaiNum.text = "(每日零点重置)剩余次数 " + (challengeDefine.timesLimit - ci.times) + "/" + challengeDefine.timesLimit;

        for (int i = 0; i < 5; i++) {
            //创建栏位
            GameObject item = NGUITools.AddChild(gateGrid.gameObject, gateItem);
            item.SetActive(true);
            GoldBattleItem goldBattleItem = item.GetComponent<GoldBattleItem>();
            
            // A slot's stars default to 0 when the reply has no star list or fewer entries than
            // the slot index.
            int star = 0;
            if (ci.stars != null && ci.stars.Count > i) {
                star = ci.stars[i];
            }
            goldBattleItem.Init(star, i, challengeDefine, this);
        }
        gateGrid.Reposition();
        //添加掉落
        InitAward(ci);
    }

    /// <summary>
    /// 添加奖励
    /// </summary>
    /// <param name="ci"></param>
    private void InitAward(ChallengeInfo ci) {

        // index ends at the last tier whose level limit the player meets; with levelLimits [10,
        // 20, 30] and level 25 it ends at 1, so loots2 is shown.
        int index = -1;
        for (int i = 0; i < challengeDefine.levelLimits.Count; i++) {
            if (UserInstance.UserData.level >= challengeDefine.levelLimits[i]) {
                index = i;
            }
        }

        //判断是否可以领取
        if (index < 0) {
            return;
        }

        List<Award> itmList = new List<Award>();
        switch (index) {
            case 0:
                itmList = ci.loots1;
                break;
            case 1:
                itmList = ci.loots2;
                break;
            case 2:
                itmList = ci.loots3;
                break;
            case 3:
                itmList = ci.loots4;
                break;
            case 4:
                itmList = ci.loots5;
                break;
            // A tier index of 5 or more keeps the empty list, so no loot icons are added.
            default:
                break;
        }

        foreach (Award aw in itmList) {
            GameObject item = NGUITools.AddChild(propGrid.gameObject, propItem);
            item.SetActive(true);
            UIEventListener.Get(item).onPress = GlobalManager._instance.commTipsController.Show;
            // AwardToImg's result must be integer text, or int.Parse throws before the icon is
            // initialised.
            UIEventListener.Get(item).parameter = int.Parse(ChapterHelper.AwardToImg(aw)) + ",1";
            PropItem prop = item.GetComponent<PropItem>();
            prop.InitTexture(aw);
        }
        propGrid.Reposition();
    }


    /// <summary>
    /// 打开攻略界面
    /// </summary>
    public void OpenAdvic() {
        advicPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// 关闭攻略
    /// </summary>
    public void CloseAdvic() {
        advicPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// 打开奖励界面
    /// </summary>
    public void OpenReward(List<Award> list) {
        // Old icons are removed first so opening the panel again does not stack entries.
        GameTool.DeleteGridChild(rewardGrid.gameObject);
        // A null list leaves the grid empty and the panel closed.
        if (list != null) {
            foreach (Award aw in list) {
                GameObject item = NGUITools.AddChild(rewardGrid.gameObject, rewarPropItem);
                item.SetActive(true);
                UIEventListener.Get(item).onClick = GlobalManager._instance.goodsDetailsGotController.ShowDetails;
                // The item id is the parameter handed to the details window on click.
                UIEventListener.Get(item).parameter = aw.itemId;
                PropItem prop = item.GetComponent<PropItem>();
                prop.InitTexture(aw);
            }
            rewardGrid.Reposition();
            rewardPanel.SetActive(true);
        }
    }

    /// <summary>
    /// 关闭奖励界面
    /// </summary>
    public void CloseReward() {
        rewardPanel.SetActive(false);
    }
}

public class GoodsOnClick : MonoBehaviour {
    TranscriptButtonDescription tbd;
    Award award;
    /// <summary>
    /// Assigning an Award also updates the sprite and count label, so the component needs a
    /// UISprite and numLabel must be set before use.
    /// </summary>
    public Award aw {
        get {
            return award;
        }
        set {
            // A nonzero type names the sprite; only a type of 0 falls back to the item id.
            if (value.type != 0) {
                this.gameObject.GetComponent<UISprite>().spriteName = value.type.ToString();
            }
            else {
                this.gameObject.GetComponent<UISprite>().spriteName = value.itemId.ToString();
            }
            // A count of 0 shows an empty label instead of "0".
            numLabel.text = value.num == 0 ? string.Empty : value.num.ToString();
            award = value;
        }

    }
    public UILabel tips;
    public int goldNum;
    public int expNum;
    public UILabel numLabel;
}

[PrefabAttr("GuiderAside/Prefab_GuiderAside")]
public class GuiderAsideController : EasyBaseController<GuiderAsideView> {

}

public class GuiderAsideView : EasyBaseView<GuiderAsideController> {


    public TypewriterEffect twe;//打字

    public List<TypewriterEffect> tweList;

    public List<float> times;

    bool isClick = false;

    /// <summary>
    /// Highest panel index revealed so far; DelayExecuter only raises it, and Click uses it to pick
    /// the panel to finish.
    /// </summary>
    int index = 0;

    /// <summary>
    /// Handles of the pending panel reveals, kept so a tap can cancel and reschedule them.
    /// </summary>
    List<Coroutine> coroutineList;

    void Start() {

    }

    public override void InitView() {
        string name = "Guider/GUIDE_OPEN";
        AudioPlay.GetInstance().LoadEffectOnceWithAudioName(name, false, 0f);
        // Background music is silenced while the cutscene plays.
        Singleton.GetInstance().BGMScurce.volume = 0;

        coroutineList = new List<Coroutine>();

        float sumTime = 0;
        // Delays add up, so times [1, 2, 3] reveal the panels at 1, 3 and 6 seconds; times needs
        // at least as many entries as tweList.
        for (int i = 0; i < tweList.Count; i++) {
            sumTime += times[i];
            Coroutine cor = StartCoroutine(DelayExecuter(sumTime, tweList[i], i));
            coroutineList.Add(cor);
        }

        // This timer is not in coroutineList, so tapping through the panels does not cancel it.
        StartCoroutine(PlayOver(20));//等待20秒后会自动结束过场动画,

        GameObject bg = transform.FindChild("bg").gameObject;
        if (bg != null) {
            UIEventListener.Get(bg).onClick = Click;//跳过
        }
    }

    /// <summary>
    /// Finishes the current panel's text at once and pulls the next reveal forward; once the index
    /// is past the last panel a tap ends the cutscene.
    /// </summary>
    void Click(GameObject go) {
        Log.err("index:" + index);
        if (index < tweList.Count) {
            StopCoroutines(coroutineList);
            coroutineList.Clear();
            // A very high rate makes the typewriter print the remaining text immediately.
            tweList[index].charsPerSecond = 100000;
            if ((index + 1) < times.Count) {
                float sumTime = 0;
                // The next panel now appears 0.2 s after the tap, and later panels keep their
                // original gaps after it.
                times[index + 1] = 0.2f;
                for (int i = (index + 1); i < tweList.Count; i++) {
                    sumTime += times[i];
                    Coroutine cor = StartCoroutine(DelayExecuter(sumTime, tweList[i], i));
                    coroutineList.Add(cor);
                }
            }
            else {
                // With no later delay entry the index moves past the end, so the next tap reaches
                // the PlayOver branch.
                index = index + 1;
            }
        }
        else {
            StartCoroutine(PlayOver(0f));
        }

        
    }

    void StopCoroutines(List<Coroutine> cs) {
        foreach (Coroutine cor in cs) {
            StopCoroutine(cor);
        }
    }

    IEnumerator DelayExecuter(float time, TypewriterEffect twe, int index) {

        yield return new WaitForSeconds(time);

        twe.gameObject.SetActive(true);
        // Reveals from an earlier schedule that finish late cannot move the index backwards.
        if (this.index <= index) {
            this.index = index;
        }
    }

    IEnumerator PlayOver(float time) {

        yield return new WaitForSeconds(time);
        // Moves to the main game module behind a loading screen, greeting the player once the main
        // view is ready.
        UIManager.instance.TurnNextMoudleWithLoading(new MainGameController(), null, 0.85f, 1f, () => {
            UIMainGameView.Instance.SayHello();
        });
        ABHleper.LoadLevel("Main");
        // Advances the player's guide progress past this cutscene.
        UserInstance.Guider.Next(1, 0);

        AudioPlay.GetInstance().Stop("Guider/GUIDE_OPEN");
    }

}
