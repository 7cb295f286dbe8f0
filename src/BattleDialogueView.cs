/*
 * Plays the scripted talk for the current gate and wave. Lines alternate between the left and
 * right speaker panels and are typed out letter by letter. During certain newbie guide steps,
 * InitView first switches CURR_BATTLE_GATEID to a guide-only gate and sends the guide's clicks to
 * Next. The talk is then looked up with that gate id. Next either speeds up the line being typed
 * or moves to the next line, and Over stops the voice, restores battle state and fires the onOver
 * chain once.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public class BattleDialogueView : EasyBaseView<BattleDialogueController>
{
    const string BattleDialoguePath = "Icos/BattleDialogue/";
    public Action onOver;
    public GameObject content;
    public UISprite tip;

    public GameObject leftGo;
    public UITexture leftTexture;
    public UILabel leftName;

    public GameObject rightGo;
    public UITexture rightTexture;
    public UILabel rightName;
    public UIButton clickButton;

    Dictionary<int, Texture2D> roleTexture;

    public TypewriterEffect typeWriter;

    public GameObject skip;

    /// <summary>
    /// Position in gti.gateTalks. It also picks the speaker side and the voice clip name.
    /// </summary>
    int index;
    GateTalkInfo gti;
    Dictionary<int, GameObject> roleList;
    GameObject currGo;
    GameObject currRole;

    public override void InitView()
    {
        PlayerGuiderInstance pgi = UserInstance.Guider;

        if (pgi.IsBigStep(0) || pgi.IsBigStep(5) || pgi.IsBigStep(7))
        {
            if (NewbieGuideView.Open())//新手引导对话
            {
                if (pgi.IsStep(0, 0))
                {
                    BattleInstance.instance.CURR_BATTLE_GATEID = -100;
                    skip.SetActive(false);
                }

                if (pgi.IsStep(0, 7))
                {
                    BattleInstance.instance.CURR_BATTLE_GATEID = -102;
                    skip.SetActive(false);
                }
                if (pgi.IsStep(0, 8))
                {
                    BattleInstance.instance.CURR_BATTLE_GATEID = -103;
                    skip.SetActive(false);
                }
                if (pgi.IsStep(0, 10))
                {
                    BattleInstance.instance.CURR_BATTLE_GATEID = -101;
                    skip.SetActive(false);
                }

                // These guide checks only run when NewbieGuideView.Open() succeeds.
                if (pgi.IsBigStep(3)|| pgi.IsBigStep(5) || pgi.IsBigStep(7))
                {
                    NewbieGuideView.Instance.IsDisable = false;
                }

                //下面三行单纯为了调用新手引导View中的方法
                NewbieGuideView.Instance.battleDialogueView = this;
                NewbieGuideView.Instance.OnClick = Next;
                // Added before the controller's callback, so the guide advances before the battle
                // code's onOver runs.
                onOver += NewbieGuideView.Instance.ExecuteNext;
            }
        }

        Debug.LogError("BattleInstance.instance.CURR_BATTLE_GATEID" + BattleInstance.instance.CURR_BATTLE_GATEID);
        onOver += GetController().onOver;
        gti = XmlSysConfig.GateTalkInfo.Find(a => a.gateId == BattleInstance.instance.CURR_BATTLE_GATEID && a.waveId == GetController().wave);
        // When there is no talk for this gate and wave, the dialogue ends at once and still fires
        // onOver.
        if (gti == null)
        {
            Over();
            return;
        }

        content.SetActive(true);

        Show(gti.gateTalks[index]);
    }

    /// <summary>
    /// Ends the first guide battle: it flags the first network reply as back, closes the guide and
    /// opens the single-role reward for role 3010 with isEnable false. The bool is only logged.
    /// </summary>
    public static void NewbieFrisetBattleOver(bool b)
    {
        NewbieStep0.FirstNetBack = true;
        NewbieGuideView.Instance.Close();
        Debug.LogError("b value:" + b);

        GetSingleRoleConroller tempController = new GetSingleRoleConroller();
        tempController.RoleId = 3010;
        tempController.isEnable = false;
        UIManager.instance.NextMoudle(tempController);
    }

    public void Next()
    {
        if (typeWriter != null && typeWriter.isActive)
        {
            // The first click while typing finishes the line almost at once. A later click moves
            // on.
            typeWriter.charsPerSecond = 99999;
        }
        else
        {
            index++;
            if (index >= gti.gateTalks.Count)
            {
                Over();
            }
            else
            {
                Show(gti.gateTalks[index]);
            }
        }
    }

    void Over()
    {
        if (clickButton != null && clickButton.ToString() != "NULL")
        {
            clickButton.isEnabled = false;
        }
        string AudioName = "battleDialogue/GUIDE_FB_" + BattleInstance.instance.CURR_BATTLE_GATEID + "_" + index;
        AudioPlay.GetInstance().Stop(AudioName);
        ClickBack();

        BattleView.ins.live.isOver = false;

        if (GetController().isHide)
        {
            gameObject.SetActive(false);
        }

        if (onOver != null)
        {
            onOver();
            // Set to null after the call so a second Over does not run the callbacks again.
            onOver = null;
        }
    }

    public void OnClickSkip()
    {
        // Moves index forward so that Over stops the clip for the line on screen, as Next does at
        // the end.
        index++;
        Over();
    }

    void Show(GateTalkOne gto)
    {
        // In guide big step 0 before small step 6, each shown line also moves the guide forward
        // one step.
        if (UserInstance.Guider.IsBigStep(0) && UserInstance.Guider.SmallStep < 6)
        {
            NewbieGuideView.Instance.ExecuteNext();
        }

        if (currGo != null)
        {
            currGo.SetActive(false);
            tip.gameObject.SetActive(false);
        }
        if (index % 2 == 0)
        {
            leftTexture.mainTextureLater = BattleDialoguePath + gto.modeId;
            currGo = leftGo;
            leftName.text = gto.name;
        }
        else
        {
            rightTexture.mainTextureLater = BattleDialoguePath + gto.modeId;
            currGo = rightGo;
            rightName.text = gto.name;
        }
        if (typeWriter != null)
        {
            typeWriter.charsPerSecond = 20;
            typeWriter.GetComponent<UILabel>().text = gto.talkInfo;
            typeWriter.ResetToBeginning();
            // Cleared first so the tip callbacks from earlier lines do not pile up on the shared
            // typewriter.
            typeWriter.onFinished.Clear();
            typeWriter.onFinished.Add(new EventDelegate(() =>
            {
                tip.gameObject.SetActive(true);
            }));

            string AudioName = "battleDialogue/GUIDE_FB_" + BattleInstance.instance.CURR_BATTLE_GATEID + "_" + index;
            AudioPlay.GetInstance().Stop(AudioName);

            string AudioName2 = "battleDialogue/GUIDE_FB_" + BattleInstance.instance.CURR_BATTLE_GATEID + "_" + (index + 1);
            // Stops the previous line's voice and plays the clip numbered index+1 for this line.
            AudioPlay.GetInstance().LoadEffectOnceWithAudioName(AudioName2, false);
        }

        currGo.SetActive(true);
    }

    void LoadRole()
    {
        if (gti == null)
        {
            return;
        }
        roleTexture = new Dictionary<int, Texture2D>();
        foreach (var item in gti.gateModels)
        {
            // A local copy per loop pass, so each async callback stores its texture under its own
            // model id.
            int modeId = item.modelId;
            GameTool.LoadTextture2DCachedSwitch(BattleDialoguePath + modeId, t2d =>
            {
                roleTexture[modeId] = t2d;
            });
        }
    }
}
