/*
 * Runs the loading step between choosing a battle and entering the fight scene. InitView claims a
 * 0.1–0.4 part of the progress range, copies the controller's battle type into BattleInstance, and
 * starts DoStartLoad on the shared loading view. DoStartLoad loads the battle effects listed in
 * Global.BATTLE_FXS, giving the loader AfterLoadFX as its follow-up work, and then reports
 * completion to LoadingManager. AfterLoadFX leads to LoadInScene, which picks the fight scene id
 * from the battle type, config tables and guide state, and then loads "Fight_" plus that id behind
 * a loading screen that covers the last 0.9–1 of progress.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class BattleBeforeLoadingView : EasyBaseView<BattleBeforeLoadingController>
{
    AsyncOperation asyn;
    bool Finish=false;

    /// <summary>
    /// Read once when the view object is built; the "Load finished" log reports fixedTime elapsed
    /// since then.
    /// </summary>
    float time = Time.fixedTime;
    FxsLoader loader = new FxsLoader();

    public override void InitView()
    {
        LoadingManager.instance.SubLoad(0.1f, 0.4f);
        Loading();
    }

    void Loading()
    {
        // Logs the battle type left over from before; it is overwritten on the next line.
        Debug.LogError("BattleInstance.instance.BATTLE_TYPE" + BattleInstance.instance.BATTLE_TYPE);
        BattleInstance.instance.SET_BATTLE_TYPE = GetController().battleType;
        LoadingAsset();
    }

    /// <summary>
    /// Keeps the test server object alive across the scene change when starting from the "Test"
    /// level, then goes on to the scene load.
    /// </summary>
    IEnumerator AfterLoadFX()
    {
        if (Application.loadedLevelName == "Test")
        {
            TestServerObject.DontDestroyOnLoad();
        }

        Log.i("RoleExecuteType:" + BattleInstance.instance.BATTLE_TYPE);
        Log.i("BattleInstance.instance.CURR_BATTLE_GATEID:" + BattleInstance.instance.CURR_BATTLE_GATEID);
        LoadInScene();
        Log.i("Load finished in " + (Time.fixedTime - time) + " ms");
        yield break;
    }
    /// <summary>
    /// Used as the loading controller's async start; it only waits for the end of one frame.
    /// </summary>
    private IEnumerator LoadScenceLevel()
    {
        yield return new WaitForEndOfFrame();
    }

    void LoadInScene()
    {
        // Each battle gets a random ambient light intensity between 0 and 1.
        RenderSettings.ambientIntensity = UnityEngine.Random.Range(0f, 1f);

        //设置战斗场景
        if (BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVP_PK
            || BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVP_MATCH
            || BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVP_PK_REPLAY
            || BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVE_CHALLENGE
            )
        {
            ChallengeDefine cd = XmlSysConfig.ChallengeDefineList.Find(a => a.gateId == BattleInstance.instance.CURR_BATTLE_GATEID);
            if (cd != null)
            {
                if (!string.IsNullOrEmpty(cd.fightScence))
                {
                    BattleInstance.instance.BATTLE_SCENE_ID = cd.fightScence;
                    BattleInstance.instance.BATTLE_SCENE_BGM = string.Empty;
                }
            }
        }
        else if (BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVE_STARPVE)
        {
            // Star PVE always reads its scene table from challenge 10003 and picks the entry for
            // the current gate.
            ChallengeDefine cd = XmlSysConfig.ChallengeDefineList.Find(a => a.gateId == 10003);
            BattleInstance.instance.BATTLE_SCENE_ID = GetStartSceneId(cd);
            BattleInstance.instance.BATTLE_SCENE_BGM = string.Empty;
        }
        else
        {
            GateDefine gd = ChapterHelper.GetSingleGateDefine(BattleInstance.instance.CURR_BATTLE_GATEID);
            if (gd != null)
            {
                if (!string.IsNullOrEmpty(gd.fightScence))
                {
                    BattleInstance.instance.BATTLE_SCENE_ID = gd.fightScence;
                    BattleInstance.instance.BATTLE_SCENE_BGM = gd.scenceSound;
                }
            }
           
        }

        // These overrides run after the table lookups, so they win. The guide step (0,0) check
        // comes last and beats the PVP scene "3".
        if (BattleInstance.instance.IsPVP())
        {
            BattleInstance.instance.BATTLE_SCENE_ID = "3";
        }

        if (UserInstance.Guider.IsStep(0, 0)) 
        {
            BattleInstance.instance.BATTLE_SCENE_ID = "4";
        }

        LandLoadingController loadingController = new LandLoadingController();
        loadingController.asyncLoading = true;
        loadingController.asyncLoadingStart = LoadScenceLevel();
        // autoFinish is off, so this loading screen stays up until something else finishes it
        // after the level loads.
        loadingController.autoFinish = false;
        UIManager.instance.TurnNextMoudleWithLoading(loadingController, null, 0.9f, 1f);

        Application.backgroundLoadingPriority = ThreadPriority.Low;
        string scenceTemp = "Fight_";
        if (!string.IsNullOrEmpty(BattleInstance.instance.BATTLE_SCENE_ID))
        {
            scenceTemp += BattleInstance.instance.BATTLE_SCENE_ID;
        }
        else
        {
            // With no scene id, the fight scene falls back to "Fight_4".
            scenceTemp += "4";
        }

        Debug.Log("LoadLevel " + scenceTemp);
        ABHleper.LoadLevel(scenceTemp);
    }

    /// <summary>
    /// Parses fightScence as "gate,scene" pairs separated by ';'. Example: "5,2;6,3" with current
    /// gate 6 returns "3". Pieces with fewer than two comma parts are skipped. A null config or a
    /// gate missing from the table returns "1". A non-numeric gate part makes int.Parse throw, and
    /// a repeated gate id makes Dictionary.Add throw.
    /// </summary>
    public string GetStartSceneId(ChallengeDefine cd)
    {
        if (cd == null)
        {
            return "1";
        }
        //PVE_STARPVE
        string fightScenceTemp = cd.fightScence;
        Dictionary<int, string> tempDic = new Dictionary<int, string>();
        string[] tempScence = fightScenceTemp.Split(';');
        foreach (var item in tempScence)
        {
            string[] tempScence2 = item.Split(',');
            if (tempScence2.Length >= 2)
            {
                int gateId = int.Parse(tempScence2[0]);
                tempDic.Add(gateId, tempScence2[1]);
            }
        }
        string tempScene;
        if (tempDic.TryGetValue(BattleInstance.instance.CURR_BATTLE_GATEID, out tempScene))
        {
            return tempScene;
        }
        return "1";
    }

    /// <summary>
    /// 加载资源包
    /// </summary>
    void LoadingAsset()
    {
        loader.dict = Global.BATTLE_FXS;

        // The coroutine runs on the loading manager's view rather than on this one.
        LoadingManager.instance.llv.StartCoroutine(DoStartLoad());
    }

    IEnumerator DoStartLoad()
    {
        loader.IsGuideLoading = GetController().IsGuideLoading;
        // Only creates the AfterLoadFX enumerator. None of its body runs until the loader iterates
        // it, so the scene load waits for the loader.
        loader.LoadMore = AfterLoadFX();
        BattleInstance.instance.IsGuideLoading = GetController().IsGuideLoading;
        yield return new WaitForEndOfFrame();
        yield return StartCoroutine(loader.GetLoadingFxs(true));
        yield return new WaitForEndOfFrame();
        // Reports this step done only after the effect loading coroutine has fully finished.
        LoadingManager.instance.Finish(this);
    }
}
