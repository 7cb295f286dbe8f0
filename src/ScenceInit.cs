/*
 * Sets up a battle scene as a coroutine chain. Start registers the singleton and adjusts the
 * cameras. It then runs Init, which builds the Live subclass for the battle type, places the team
 * and camera roots, creates the teams and pushes a BattleController. After loading finishes,
 * InitTalk lets a newbie-guide step, an opening dialogue or a direct battle start take over, and
 * InitCamera places the main camera. The Live field l and the isGrider flag are shared between
 * these steps.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using AnimationOrTween;

public class ScenceInit : MonoBehaviour {
    /// <summary>
    /// Set in Start only when still null, so the first instance keeps it; the dialogue callback
    /// reads hpBarPanel through it.
    /// </summary>
    public static ScenceInit instance;
    public Transform carmerPos1;
    public Transform carmerPos2;
    public Transform currCamerPos;
    public GameObject hpBarPanel;
    public UIRoot uiRoot;
    public CloseCamera closeCamera;
    public GameObject speedLine;
    /// <summary>
    /// Init replaces any inspector value with the component built by GetLive; InitTalk, Guider and
    /// ShowDialogue all enter the stage through it.
    /// </summary>
    public Live l;

    /// <summary>
    /// Maps BATTLE_SCENE_ID strings to the number used in the background music asset name;
    /// PlayBattleBGM falls back to 1 for ids not listed here.
    /// </summary>
    public static Dictionary<string, int> SceneBGM = new Dictionary<string, int>(){
            {"1",1},
            {"2",2},
            {"3",2},
            {"4",3},
            {"5",2},
            {"6",4},
            {"7",5},
            {"8",4},

            {"9",1},

            {"10",7},
    };

    /// <summary>
    /// Start overwrites this with the main camera's field of view after the cameras are adjusted,
    /// so 27 only holds until then.
    /// </summary>
    public static float DEFAULT_MAIN_CAMERA_FOV = 27;

    /// <summary>
    /// Set only on the step 0/0 guide path; when that dialogue ends, it marks l as over before the
    /// battle begins.
    /// </summary>
    bool isGrider = false;
    /// <summary>
    /// The order matters: Init assigns l and fills the teams before InitTalk and InitCamera use
    /// them. The loading bar is set to 0.8 and 0.9 here, after the 0.3 and 0.6 set inside Init.
    /// </summary>
    IEnumerator Start()
    {
        UIManager.instance.ShowRollNotice();
        UIManager.instance.ShowUserSpeak();
        if (instance == null)
        {
            instance = this;
        }
        // Waits one frame before the cameras are adjusted.
        yield return null;
        GameTool.SetCarmeraX(closeCamera.closeCamera, true, 60);
        GameTool.SetCarmeraX(CameraManager.Instance.MainCamera, true, 25);
        GameTool.SetCarmeraX(CameraManager.Instance.sceneCamera, true, 25);
        GameTool.SetCarmeraX(closeCamera.summonCamera, false, 25);
        GameTool.SetCarmeraX(closeCamera.summonBgCamera, false, 25);
        DEFAULT_MAIN_CAMERA_FOV = CameraManager.Instance.MainCamera.fieldOfView;

        // Gives the HP bar panel the same scale as the UI root.
        hpBarPanel.transform.localScale = uiRoot.transform.localScale;

        yield return StartCoroutine(Init());
		
		LoadingManager.instance.XMove(0.8f);		
		
        GateTalkInfo ati = null;
        // The talk entry for the current gate's first wave, or null when the config has none; a
        // null entry makes InitTalk skip the dialogue.
        ati = XmlSysConfig.GateTalkInfo.Find(a => a.gateId == BattleInstance.instance.CURR_BATTLE_GATEID && a.waveId == 1);

        LoadingManager.instance.XMove(0.9f);		
		
        yield return StartCoroutine(LoadingManager.instance.FinishLoading(this));
        yield return StartCoroutine(InitTalk(ati));
        yield return StartCoroutine(InitCamera());

    }

    /// <summary>
    /// Does nothing more when Guider has already entered the stage. Test battles begin at once.
    /// Otherwise the dialogue plays only when talk data exists, the battle is not PVP,
    /// CURR_BATTLE_MODEL is 0 and the gate has no stars yet. Example: a gate with 2 stars sets
    /// isShowDialogue, so the battle begins directly.
    /// </summary>
    public IEnumerator InitTalk(GateTalkInfo ati)
    {
        if (!Guider())
        {
            if (BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.TEST)
            {
                l.GoInStage(l.BeginBattle);
            }
            else
            {
                bool isShowDialogue = false;
                if (ChapterHelper.FindGateStar(BattleInstance.instance.CURR_BATTLE_GATEID, false) > 0)
                {
                    isShowDialogue = true;
                }
                if (ati == null || BattleInstance.instance.IsPVP() || BattleInstance.instance.CURR_BATTLE_MODEL > 0 || isShowDialogue)//第一场战斗才播放剧情
                {
                    l.GoInStage(l.BeginBattle);
                }
                else
                {
                    ShowDialogue();
                }
            }
        }
        yield return null;
    }

    /// <summary>
    /// 如果要做新手引导，则返回true。
    /// </summary>
    /// <returns></returns>
    private bool Guider()
    {
        if (BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.TEST)
        {
            return false;
        }
        if (UserInstance.Guider.IsStep(0, 0))
        {
            UserInstance.instance.battleSpeed = 1;
            BattleView.ButtonShow(false);
            ShowDialogue();
            isGrider = true;
            return true;

        }

        // At guide step 16/5 the guide view begins the battle (NewbieStep16.Step_16_5_0).
        if (UserInstance.Guider.IsStep(16, 5))
        {
            NewbieGuideView.Open();
            l.GoInStage(null);
            return true;
        }
        // Because of short-circuiting, s.star is read only once the gate id is 4, 8 or 10 and the
        // model is 0.
        SectionInfo s = ChapterHelper.FindSectionInfo(BattleInstance.instance.CURR_BATTLE_GATEID);
        if (BattleInstance.instance.CURR_BATTLE_GATEID == 4 && UserInstance.instance.CURR_MODEL == 0 && s.star <= 0)
        {
            // Clearing guiderCurrent and then AfterNext around the jump leaves the new step with
            // no pending entry or follow-up callback.
            UserInstance.instance.guiderCurrent = null;
            UserInstance.Guider.Next(17, 0);//status == 17 ：神格引导
            UserInstance.Guider.AfterNext = null;
            NewbieGuideView.Open();

            l.GoInStage(null);
            return true;
        }
        else if (BattleInstance.instance.CURR_BATTLE_GATEID == 8 && UserInstance.instance.CURR_MODEL == 0 && s.star <= 0)
        {
            UserInstance.instance.guiderCurrent = null;
            UserInstance.Guider.Next(18, 0);//status == 18 ：宠物引导
            UserInstance.Guider.AfterNext = null;
            NewbieGuideView.Open();

            l.GoInStage(null);
            return true;
        }
        else if (BattleInstance.instance.CURR_BATTLE_GATEID == 10 && UserInstance.instance.CURR_MODEL == 0 && s.star <= 0)
        {
            UserInstance.instance.guiderCurrent = null;
            UserInstance.Guider.Next(19, 0);//status == 19 ：符文引导
            UserInstance.Guider.AfterNext = null;
            NewbieGuideView.Open();

            l.GoInStage(null);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Hides the HP bars and enters the stage with a callback. That callback marks BattleView's
    /// live as over and pushes a BattleDialogueController. When the dialogue reports onOver, the
    /// battle begins and the HP bars show again.
    /// </summary>
    private void ShowDialogue()
    {

        Action act = () =>
        {
            BattleDialogueController b = new BattleDialogueController();
            BattleView.ins.live.isOver = true;
            UIManager.instance.NextMoudle(b);
            b.onOver = () =>
            {
                if (isGrider)
                {
                    l.isOver = true;
                }
                l.BeginBattle();
                instance.hpBarPanel.SetActive(true);
            };
        };

        l.GoInStage(act); instance.hpBarPanel.SetActive(false);
    }
		
	/// <summary>
	/// Uses carmerPos2 when the right side's first position has a first attacker with npcType 1,
	/// and carmerPos1 otherwise, then copies that pose onto Camera.main. It needs
	/// right[0].attackers[0] to exist.
	/// </summary>
	public IEnumerator InitCamera()
	{
		if(BattleInstance.PosInfo.right[0].attackers[0].roleInfo.npcType == 1){
            Debug.Log("init camera pos  ncpType is 1");
            currCamerPos = carmerPos2;
		}else{
	    	currCamerPos = carmerPos1;
            Debug.Log("init camera pos  ncpType is not 1");
		}
		
		Camera.main.transform.position = currCamerPos.position;
		Camera.main.transform.rotation = currCamerPos.rotation;
		yield return new WaitForEndOfFrame();
	}

    /// <summary>
    /// 加载
    /// </summary>
    public IEnumerator Init()
    {
        PlayBattleBGM();
        Live l = GetLive();
        // The field is assigned here so every later step uses the new Live instead of the
        // inspector value.
        this.l = l;
        yield return new WaitForEndOfFrame();
        BattlePosInfo bp = BattleInstance.PosInfo;
        l.currPosInfo = bp;
        // Boss battles and the step 0/0 guide use battlePoss[2], while PVP uses battlePoss[1] with
        // the cameras turned -41 degrees about Y. A boss battle that is also PVP ends at the PVP
        // position, because that branch runs later.
        if (l.IsBoss)
        {
            ScenePosField.Ins.teamPoss.transform.position = ScenePosField.Ins.battlePoss[2].position;
            ScenePosField.Ins.cameras.transform.position = ScenePosField.Ins.battlePoss[2].position;
        }
        if (UserInstance.Guider.IsStep(0, 0))
        {
            ScenePosField.Ins.teamPoss.transform.position = ScenePosField.Ins.battlePoss[2].position;
            ScenePosField.Ins.cameras.transform.position = ScenePosField.Ins.battlePoss[2].position;
        }
        else if (BattleInstance.instance.IsPVP())
        {
            ScenePosField.Ins.teamPoss.transform.position = ScenePosField.Ins.battlePoss[1].position;
            ScenePosField.Ins.cameras.transform.position = ScenePosField.Ins.battlePoss[1].position;
            ScenePosField.Ins.cameras.eulerAngles = new Vector3(0, -41, 0);
        }

        // The teams must exist before the BattleController is pushed.
        yield return StartCoroutine(l.CreatTeams(bp));
		
		LoadingManager.instance.XMove(0.3f);
		
        BattleController s = new BattleController();
        s.live = this.l;
        UIManager.instance.NextModuleLoading(s);
		
		LoadingManager.instance.XMove(0.6f);
    }

    /// <summary>
    /// 播放战斗中的背景音乐
    /// </summary>
    private static void PlayBattleBGM()
    {
        AudioPlay.GetInstance();
        int value = 0;
        // Example: scene id "4" maps to 3, which gives SceneBGM/Scene_3. An unlisted id leaves
        // value at 0, which becomes 1.
        SceneBGM.TryGetValue(BattleInstance.instance.BATTLE_SCENE_ID, out value);
        if (value == 0)
        {
            value = 1;
        }
        string bgmName = "SceneBGM/Scene_" + value;
        UIManager.instance.LoadAudioSoundEffect(bgmName, true);
    }

    /// <summary>
    /// 添加战斗类
    /// </summary>
    /// <returns></returns>
    public Live GetLive()
    {
        GameObject go = new GameObject();
        go.name = "Live";

        switch (BattleInstance.instance.BATTLE_TYPE)
        {
            case RoleExecuteType.PVE_CHALLENGE:
                return go.AddComponent<LiveOfChallenge>();
            case RoleExecuteType.PVP_PK:
                return go.AddComponent<LiveOfArena>();
            case RoleExecuteType.PVP_FREND_PK:
                return go.AddComponent<LiveOfFriend>();
            case RoleExecuteType.PVP_REV:
            case RoleExecuteType.PVP_ROB:
                return go.AddComponent<LiveOfRob>();
            case RoleExecuteType.PVE_STARPVE:
                return go.AddComponent<LiveOfStar>();
            case RoleExecuteType.PVP_PK_REPLAY:
                return go.AddComponent<LiveOfArena>();
            case RoleExecuteType.PVP_MATCH:
                return go.AddComponent<LiveOfArena>();
            default:
                return go.AddComponent<Live>();
        }
    }

    public void SetSpeedLine(bool f)
    {
        speedLine.SetActive(f);
    }

}
