/*
 * Runs the step-by-step newbie tutorial overlay. The static Open checks the player's guide state
 * and resolves the current step into a GuiderInfoLinked held on UserInstance. If needed, it loads
 * the overlay prefab, then routes clicks to ExecuteNext. SetGuiderInfo lays out one step: dialogue
 * panel, text, finger position and rotation, the click target, the mask and a voice clip. Each
 * accepted click runs ClickFinger, then OnClick (ExecuteNext), then InvokeNext, which hands off to
 * steps[bigid]; the layout is then rebuilt from the updated current step. Once current is null,
 * the overlay closes and may queue the activity window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;

public class NewbieGuideView : MonoBehaviour
{

    public const int MAX_BIG_STEP = 40;

    //新手引导在没有GuiderView控制器下的引导步骤
    public const int NO_GUIDE_VIEW_BIG_STEP = -1;

    /// <summary>
    /// The four panels form two pairs: model and model_2 are used when a step has no click target,
    /// and model2 and model2_2 when it has one. The _2 variant of each pair is chosen when the
    /// step's isInversion flag is set.
    /// </summary>
    public GameObject model;
    public GameObject model_2;
    public GameObject model2;
    public GameObject model2_2;

    public GameObject handbg;

    /// <summary>
    /// Its alpha is set per step from the decorate flag, to 0.25 or 0.01.
    /// </summary>
    public UISprite mask;
    public GameObject finger;
    /// <summary>
    /// These two colliders decide where a click is accepted. Both are switched by IsDisable, and
    /// SetGuiderInfo then turns the finger collider on or off depending on the arbitrary flag.
    /// </summary>
    public BoxCollider fingerBoxColl;
    public BoxCollider bgBoxColl;

    public GetSingleRoleView getSingleRoleView;
    public BattleDialogueView battleDialogueView;
    public RoleView roleView;
    public RoleShowView roleShowView;
    public TenLuckyDrawView tenLuckyDrawView;
    public BattleVictoryView battleVictoryView;
    public ArenaView arenaView;
    public ActivityView activityView;
    public StarpveView starpveView;
    public ChallengeView challengeView;
    public GoldBattleView goldBattleView;
    public PreFightView preFightView;
    public TranscriptSeasonView transView;
    public ChapterSelectView chapterView;
    public GateSlectView gateView;
    public MainDollHouseView mainDollHouseView;
    public DollHouseView dollHouseView;
    public UpgradeFurnitureView upgradeView;
    public FaceChangeView faceChange;
    public CompoundView compound;
    public PetRadarView petRadar;
    public PetPreFightView petPreFight;

    /// <summary>
    /// Assigned only in Open, right after the prefab is added to the scene.
    /// </summary>
    private static NewbieGuideView _instance;

    /// <summary>
    /// Open sets this to ExecuteNext; ClickFinger invokes it if it is non-null.
    /// </summary>
    public System.Action OnClick;

    /// <summary>
    /// Assigns textures by resource path to the dialogue pair and the content pair.
    /// </summary>
    public void Start()
    {
        model.GetComponent<UITexture>().mainTextureLater = "UI/Common/dialogue_panel"; 
        model_2.GetComponent<UITexture>().mainTextureLater = "UI/Common/dialogue_panel";
        model2.GetComponent<UITexture>().mainTextureLater = "UI/Common/content2_panel";
        model2_2.GetComponent<UITexture>().mainTextureLater = "UI/Common/content2_panel";
    }

    /// <summary>
    /// 主游戏界面控制器
    /// </summary>
    public UIMainGameView mainGameView
    {
        get { return UIMainGameView.Instance; }
    }

    /// <summary>
    /// 当前引导层次
    /// </summary>
    public static GuiderInfoLinked current
    {
        get
        {
            return UserInstance.instance.guiderCurrent;
        }
        set 
        {
            UserInstance.instance.guiderCurrent = value;
        }
    }

    public static NewbieGuideView Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Taking the field by ref lets this clear the caller's reference. The GameObject itself is
    /// left in the scene, and a null component or GameObject leaves the field as it is.
    /// </summary>
    private void DoDestroy<T>(ref T o) where T : MonoBehaviour
    {
        if (o != null && o.gameObject != null)
        {
            o = null; //暂时先不销毁
        }
    }

    /// <summary>
    /// Runs ClearInstance first, then clears the extra views. chapterView appears in both lists;
    /// the second call finds it already null and does nothing.
    /// </summary>
    public void ClearAllInstance()
    {
        ClearInstance();
        DoDestroy(ref upgradeView);
        DoDestroy(ref dollHouseView);
        DoDestroy(ref mainDollHouseView);
        DoDestroy(ref compound);
        DoDestroy(ref activityView);
        DoDestroy(ref starpveView);
        DoDestroy(ref challengeView);
        DoDestroy(ref goldBattleView);
        DoDestroy(ref chapterView);
    }

    public void ClearInstance()
    {
        DoDestroy(ref roleView);
        DoDestroy(ref gateView);
        DoDestroy(ref chapterView);
		DoDestroy(ref preFightView);
        DoDestroy(ref roleShowView);
        DoDestroy(ref getSingleRoleView);
        DoDestroy(ref tenLuckyDrawView);
        DoDestroy(ref battleDialogueView);
    }

    /// <summary>
    /// Indexed directly by GuiderInfo.bigid, so entry i must be the step object for big step i. The
    /// 36 entries cover bigid 0 to 35; any larger bigid would throw an index exception in
    /// InvokeNext.
    /// </summary>
    public static NewbieBigStep[] steps = new NewbieBigStep[] {
        new NewbieStep0(),//约定
        new NewbieStep1(),//选择出战
        new NewbieStep2(),//开始战斗
        new NewbieStep3(),//战斗对话
        new NewbieStep4(),//战斗结束
        new NewbieStep5(),
        new NewbieStep6(),//来自富婆的赞助
        new NewbieStep7(),//返回主界面
        new NewbieStep8(),//引导点击自动战斗
        new NewbieStep9(),//恭喜获得一张卡片
        new NewbieStep10(),//引导战士升级
        new NewbieStep11(),//关闭升级面板
        new NewbieStep12(),//第1章第2小节
        new NewbieStep13(),//第1章第3小节
        new NewbieStep14(),//黄金船长洗卡牌33
        new NewbieStep15(),//提示每日洗牌免费5
        new NewbieStep16(),//为阿瓷争取了梦空经营的礼物
        new NewbieStep17(),//设置出战大厅
        new NewbieStep18(),//引导进入家园
        new NewbieStep19(),//为阿瓷争取梦空经营的礼物
        new NewbieStep20(),//家园自动对话
        new NewbieStep21(),//引导合成100礼物
        new NewbieStep22(),//进入家园
        new NewbieStep23(),//选择第一个装扮
        new NewbieStep24(),//选中与隐藏对话
        new NewbieStep25(),//合成图纸
        new NewbieStep26(),//建造家具
        new NewbieStep27(),//点击空间，提示点击放置家具
        new NewbieStep28(),//布局家具
        new NewbieStep29(),//特色对话
        new NewbieStep30(),//收集家具预览类型
        new NewbieStep31(),//隐藏对话
        new NewbieStep32(),//对话小剧场
        new NewbieStep33(),//返回家园
        new NewbieStep34(),//生成订单
        new NewbieStep35(),//完成任务

    };

    public static int testBigStep = 36;
    public static int testSamllStep = 0;

    /// <summary>
    /// The last step whose voice clip loaded. It is static so the previous clip can be stopped even
    /// after the overlay was recreated.
    /// </summary>
    private static GuiderInfo oldGuiderInfo = null;

    /// <summary>
    /// 执行下一个新手引导步骤
    /// </summary>
    public void InvokeNext()
    {
        GuiderInfoLinked _current = current;
        if (_current == null)
        {
            Close();
            ShowActivity();
            Debug.LogError("新手引导完成");

            return;
        }

        NewbieBigStep temp = steps[_current.guiderInfo.bigid];
        temp.invokeNext();
    }

    /// <summary>
    /// 新手引导是否已经打开，可以随时调用来判断
    /// </summary>
    /// <returns>The open.</returns>
    public static bool Open()
    {
        // A player outside the guide gets false before the cached step is read or changed.
        if (UserInstance.Guider.IsNotInGuide())
        {
            return false;
        }

        int bigStep = UserInstance.Guider.BigStep;
        int smallStep = UserInstance.Guider.SmallStep;

        List<GuiderInfo> guiderInfoList = new List<GuiderInfo>();
        // The lookup runs only when nothing is cached, and a failed lookup means the overlay does
        // not open.
        if (current == null)
        {
            current = GuiderInfoLinked.GetCurrGuiderInfo(bigStep, smallStep);
            if (current == null)
            {
                return false;
            }
        }

        bool isNewOpen = false;
        // Also reloads the prefab when the existing instance's GameObject converts to the string
        // "null", which is how Unity prints a destroyed object.
        if (Instance == null || (Instance.gameObject != null
            && Instance.gameObject.ToString() == "null"))
        {
            GameObject newbieGuideGameObject = GameTool.Load(
                "UIPrefab/NewbieGuide/Prefab_NewbieGuide") as GameObject;
            GameObject newbieGuide = NGUITools.AddChild(UIManager.instance.gameObject, newbieGuideGameObject);

            _instance = newbieGuide.GetComponent<NewbieGuideView>();

            isNewOpen = true;
        }

        // Setting IsDisable to true turns both colliders on, so input is caught by the overlay.
        Instance.IsDisable = true;
        Instance.OnClick = Instance.ExecuteNext; //设置点击事件

        // The layout coroutine starts here only for a freshly created overlay; an existing one is
        // redrawn by ExecuteNext.
        if (isNewOpen)
        {
            Instance.StartCoroutine(Instance.SetGuiderInfo());
        }
        return true;
    }

    private bool isDisable = false;

    /// <summary>
    /// The setter copies the value onto both colliders, so true means clicks are captured.
    /// </summary>
    public bool IsDisable
    {
        get { return isDisable; }
        set
        {
            fingerBoxColl.enabled = value;
            bgBoxColl.enabled = value;

            isDisable = value;
        }
    }

    /// <summary>
    /// Hides all four panels, picks one and places it, waits out the step delay, shows the text,
    /// binds the click target, then places the finger and plays the voice. If no step is available,
    /// it logs an error and closes the overlay.
    /// </summary>
    public IEnumerator SetGuiderInfo()
    {
        if (current != null && current.guiderInfo != null)
        {
            GuiderInfo gi = current.guiderInfo;

            model.SetActive(false);
            model_2.SetActive(false);
            model2.SetActive(false);
            model2_2.SetActive(false);

            GameObject currModel;
            // Click coordinates of -3000 or less on both axes mean the step has no click target.
            // In that case a dialogue-only panel is used; otherwise a content panel is used.
            if (gi.clickX <= -3000 && gi.clickY <= -3000)
            {
                if (!gi.isInversion)
                {
                    currModel = model;
                }
                else
                {
                    currModel = model_2;
                }
            }
            else
            {
                if (!gi.isInversion)
                {
                    currModel = model2;
                }
                else
                {
                    currModel = model2_2;
                }
            }

            currModel.transform.localPosition = new Vector3(gi.guiderX, gi.guiderY, -783);
            // waitTime is in milliseconds; for example, 1500 gives a 1.5 s pause. The finger stays
            // hidden during the pause, and the panel becomes visible only after it.
            if (gi.waitTime > 0)
            {
                finger.SetActive(false);
                yield return new WaitForSeconds(gi.waitTime / 1000f);
                finger.SetActive(true);
            }
            currModel.SetActive(true);

            // Expects the panel to have a child named Text that carries a UILabel.
            UILabel label_tips = currModel.transform.FindChild("Text").GetComponent<UILabel>();
            if (label_tips != null)
            {
                label_tips.text = gi.guiderText;
            }

            /*
             * 点击出错时的操作
             */
            UIEventListener.Get(fingerBoxColl.gameObject).onClick = null;
            // Both handlers are cleared before one is bound, so a handler from the previous step
            // cannot fire.
            UIEventListener.Get(bgBoxColl.gameObject).onClick = null;

            // For an arbitrary step, a click anywhere on the background advances the guide, and
            // the finger collider is turned off. Otherwise only the finger accepts the click.
            if (gi.arbitrary)
            {
                UIEventListener.Get(bgBoxColl.gameObject).onClick = (GameObject go) =>
                {
                    ClickFinger();
                };
                fingerBoxColl.enabled = false;
            }
            else
            {
                UIEventListener.Get(fingerBoxColl.gameObject).onClick = (GameObject go) =>
                {
                    ClickFinger();
                };
                fingerBoxColl.enabled = true;
            }

            //设置手指属性

            finger.SetActive(false);
            // The finger is hidden for half a second and then shown, so it reappears at the new
            // step's position.
            yield return new WaitForSeconds(0.5f);
            finger.SetActive(true);

            int fingerX = gi.clickX;
            int fingerY = gi.clickY;

            // Coordinates are authored for a 960x540 layout. Take a 1024x768 screen: zoomRate is
            // 1.0667, shouldHeight is 720, and minus is 180. Gravity 1 then gives clickY - 90, and
            // gravity 3 gives clickY + 90. A difference of 5 or less is ignored, minus/2 uses
            // integer division, and any other gravity value keeps clickY unchanged.
            if (gi.gravity == 1)
            {
                float zoomRate = ((float)Screen.width) / 960f;
                float shouldHeight = Screen.height / zoomRate;
                int minus = (int)shouldHeight - 540;
                if (Math.Abs(minus) > 5)
                {
                    //因为是统一部署，所以要把上面位移的距离加回来
                    fingerY = gi.clickY - minus / 2;
                }
            }

            else if (gi.gravity == 3) //从下往上
            {
                float zoomRate = ((float)Screen.width) / 960f;
                float shouldHeight = Screen.height / zoomRate;
                int minus = (int)shouldHeight - 540;
                if (Math.Abs(minus) > 5)
                {
                    //因为是统一部署，所以要把上面位移的距离加回来
                    fingerY = gi.clickY + minus / 2;
                }
            }
            // decorate 1 darkens the mask and shows the hand background. Any other value leaves
            // the mask almost transparent (alpha 0.01) and hides the hand background.
            if (gi.decorate == 1)
            {
                mask.alpha = 0.25f;
                handbg.SetActive(true);
            }
            else
            {
                mask.alpha = 0.01f;
                handbg.SetActive(false);
            }
            Log.b(gi.bigid + "," + gi.smallid + "," + gi.gravity);
            finger.transform.localPosition = new Vector3(fingerX, fingerY, -800);
            // The rotation is reset to identity before Rotate, so the Euler angles from the step
            // replace the previous step's rotation instead of adding to it.
            Vector3 rotation = StringToV3(gi.clickRotation);
            finger.transform.rotation = Quaternion.identity;
            finger.transform.Rotate(rotation);

            PlayGuideSound(current.guiderInfo);
        }
        else
        {
            Debug.LogError("当前GuiderInfo is null");
            Close();
        }
    }

    /// <summary>
    /// The clip name is built from the step ids; for example, bigid 3, smallid 1 and tinyId 0 give
    /// "Guider/GUIDE_3_1_0". Only when the new clip loads is the previous one stopped and replaced
    /// as oldGuiderInfo. If it fails to load, the earlier clip keeps playing and stays recorded.
    /// </summary>
    private void PlayGuideSound(GuiderInfo info)
    {
        string soundFile = "Guider/GUIDE_" + info.bigid + "_" 
            + info.smallid + "_" + info.tinyId;
        if (AudioPlay.GetInstance().LoadEffectOnceWithAudioName(soundFile, false, 0f))
        {
            if (oldGuiderInfo != null)
            {
                string oldSoundFile = "Guider/GUIDE_" + oldGuiderInfo.bigid + "_"
                    + oldGuiderInfo.smallid + "_" + oldGuiderInfo.tinyId;
                AudioPlay.GetInstance().Stop(oldSoundFile);
            }

            oldGuiderInfo = info;
        }
    }

    public void ClickFinger()
    {
        if (OnClick != null)
        {
            OnClick();
        }
    }

    /// <summary>
    /// 执行下一个新手引导步骤
    /// </summary>
    public void ExecuteNext()
    {
        InvokeNext();

        StartCoroutine(SetGuiderInfo());
    }

    /// <summary>
    /// Destroys the whole overlay object. The current step stored on UserInstance is not changed
    /// here.
    /// </summary>
    public void Close()
    {
        Debug.LogError("closename:" + gameObject.name);
        Destroy(gameObject);
        Debug.LogError("close");
    }

    /// <summary>
    /// Shows the activity window at most once, guarded by the static isShowActivity flag. It only
    /// does so when hasSignIn equals 1 and the player is out of the guide. The flag is set before
    /// the coroutine starts, so repeated calls don't queue a second window.
    /// </summary>
    private void ShowActivity()
    {
        if (!UserInstance.isShowActivity)
        {
            if (UserInstance.instance.RedPoint.hasSignIn == 1)
            {
                if (UserInstance.Guider.IsNotInGuide())
                {
                    UserInstance.isShowActivity = true;
                    // The delay runs on UIManager rather than on this view, so it still fires
                    // after Close has destroyed the overlay.
                    UIManager.instance.StartCoroutine(DelayShowActivity());
                }
            }
        }
    }

    IEnumerator DelayShowActivity()
    {
        yield return new WaitForSeconds(1);
        UIManager.instance.NextMoudleForNewWin(new ActivityController());
    }

    #region UnityTool
    /// <summary>
    /// Parses "x,y,z" with the invariant culture, so "0,0,90.5" gives (0, 0, 90.5) whatever the
    /// device locale. Any count of parts other than three returns Vector3.zero, and a part that
    /// isn't a number makes float.Parse throw.
    /// </summary>
    public static Vector3 StringToV3(string str)
    {
        string[] v = str.Split(new char[] { ',' });
        Vector3 rotate = Vector3.zero;
        if (v.Length == 3)
        {
            rotate.x = float.Parse(v[0], CultureInfo.InvariantCulture);
            rotate.y = float.Parse(v[1], CultureInfo.InvariantCulture);
            rotate.z = float.Parse(v[2], CultureInfo.InvariantCulture);
        }

        return rotate;
    }
    #endregion
}
