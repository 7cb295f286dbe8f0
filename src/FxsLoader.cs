/*
 * Preloads battle assets into ResDict caches as Unity coroutines run on the MonoBehaviour held in
 * mb. GetLoadingFxs is the battle entry point. It copies the shared common cache into
 * Global.BATTLE_FXS, then loads the left team, then a right side chosen by battle type, then pets
 * and the result screens, moving the loading bar between phases and finally setting Finish. The
 * effect helpers build a string key, skip it when the target dictionary already has it, and hand
 * it to CacheComplexRes with GamePrefab/Fxs/, while models go to GamePrefab/CharactorModel/.
 * LoadFXSCommon and LoadFXSMyRole fill the longer-lived ResInstance caches beforehand and raise
 * their own completion flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FxsLoader
{
    /// <summary>
    /// Shared by every loader: GetLoadingFxs clears it at its start, and LoadCountToString prints
    /// it in the timing logs.
    /// </summary>
    public static List<string> LoadCountFlag = new List<string>();
    /// <summary>
    /// When true, every team load in GetLoadingFxs that goes through TeamLoader uses
    /// LoadTeamSkillGuiderSync instead of LoadTeamSkillSync.
    /// </summary>
    public bool IsGuideLoading;
    /// <summary>
    /// Receives the left team's cached resources and then the right side with pets; it must be
    /// assigned before GetLoadingFxs, which calls CopyFrom on it without a null check.
    /// </summary>
    public ResDict dict;

    /// <summary>
    /// Runs every nested coroutine; only GetLoadingFxs falls back to LoadingManager.instance.llv
    /// when it is null, so the other entry points need the constructor that sets it.
    /// </summary>
    public MonoBehaviour mb;

    /// <summary>
    /// Raised at the end of GetLoadingFxs and also at the end of the parameterless LoadTeamSkill,
    /// so either path sets it.
    /// </summary>
    public bool Finish;
    public bool CacheMyRoleFinish;
    public bool CacheCommonFinish;

    /// <summary>
    /// Optional extra coroutine run after all other loads and before Finish; a compiler-built
    /// iterator that has already finished yields nothing when started again.
    /// </summary>
    public IEnumerator LoadMore;

    public FxsLoader()
    {
    }

    public FxsLoader(MonoBehaviour mb)
    {
        this.mb = mb;
    }

    /// <summary>
    /// Count first, then one entry per line: for entries a and b the result is "2\na\nb\n".
    /// </summary>
    public static string LoadCountToString()
    {
        string _str = LoadCountFlag.Count + "\n";
        foreach (string item in LoadCountFlag)
        {
            _str += item + "\n";
        }
        return _str;
    }

    /// <summary>
    /// Waits for the parameterless LoadTeamSkill to finish before raising CacheMyRoleFinish, so the
    /// flag means the player-role cache in ResInstance has been filled.
    /// </summary>
    public IEnumerator LoadFXSMyRole()
    {
        UIManager.NowTime("LoadFXSMyRole start");
        yield return mb.StartCoroutine(LoadTeamSkill());
        CacheMyRoleFinish = true;

        UIManager.NowTime("LoadFXSMyRole end");
        yield return null;
    }

    /// <summary>
    /// 加载公用的资源
    /// </summary>
    /// <returns></returns>
    public IEnumerator LoadFXSCommon()
    {
        UIManager.NowTime("LoadFXSCommon");
        #region 预加载部分非战斗资源
        // The common cache is created lazily and the allLoad effect folder goes into it once;
        // later calls find the key and skip the load.
        if (ResInstance.instance.cacheResCommon == null)
            ResInstance.instance.cacheResCommon = new ResDict();
        if (!ResInstance.instance.cacheResCommon.HasKey("allLoad"))
        {
            LoadFxSync(ResInstance.instance.cacheResCommon, "allLoad");
        }
        #endregion

        UIManager.NowTime("LoadFXSCommon end");
        // Everything above runs synchronously, so the flag is already true before the single
        // yield.
        CacheCommonFinish = true;
        yield return null;
    }

    public IEnumerator CopyAllReadyLoaded(ResDict battleDict)
    {
        // Only a missing cache triggers LoadFXSCommon; an existing cache is copied into battleDict
        // as it stands, whatever it holds.
        UIManager.NowTime("start load all");
        #region 预加载的公用部分
        //暂时主界面加载这部分资源
        if (ResInstance.instance.cacheResCommon == null)
        {
            IEnumerator ie = LoadFXSCommon();
            yield return mb.StartCoroutine(ie);
        }

        battleDict.CopyFrom(ResInstance.instance.cacheResCommon);
        #endregion

        UIManager.NowTime("end cacheResCommon all");
        yield return null;
    }

    public IEnumerator GetLoadingFxs(bool isPVP)
    {
        // Reset for each battle load, so the counts printed below cover only this call.
        LoadCountFlag.Clear();
        // Fallback runner for when the loader was built without a MonoBehaviour.
        if (this.mb == null)
            this.mb = LoadingManager.instance.llv;
        Log.b("11111");
        LoadingManager.instance.StopMove();

        // total measures the whole load and last the current phase; each Log.business message
        // prints both and then resets last.
        DateTime total = DateTime.Now;
        DateTime last = DateTime.Now;
        ResDict cacheDict = new ResDict();

        LoadingManager.instance.XMove(0.1f);
        // Common resources go into the global battle dictionary, not into dict.
        yield return mb.StartCoroutine(CopyAllReadyLoaded(Global.BATTLE_FXS));

        // Chosen once and reused for the right side as well, so guide mode changes both teams
        // wherever the right side goes through TeamLoader.
        Action<List<Attacker>, ResDict> TeamLoader = LoadTeamSkillSync;

        if (IsGuideLoading)
        {
            TeamLoader = LoadTeamSkillGuiderSync;
        }
        Log.b("22222");

        // The frame waits between synchronous phases let a frame render, so the bar position set
        // by XMove becomes visible.
        yield return new WaitForEndOfFrame();
        if (Log.business)
            Debug.LogError("Load common fxsallLoad " + (DateTime.Now - last).TotalMilliseconds + " ms ,total " + (DateTime.Now - total).TotalMilliseconds + "ms");
        last = DateTime.Now;

        LoadingManager.instance.XMove(0.35f);
        //2.加载我方队伍,根据战斗模式加载对方队伍或统一的敌人
        TeamLoader.Invoke(BattleInstance.PosInfo.left[0].attackers, cacheDict);
        yield return new WaitForEndOfFrame();

        // Without a player-role cache, the left team's resources are loaded but never copied into
        // dict.
        if (ResInstance.instance.cacheResMyRole != null)
        {
            ResInstance.instance.cacheResMyRole.Perm = cacheDict;
            ResInstance.instance.cacheResMyRole.ResetPermContainer();
            dict.CopyFrom(ResInstance.instance.cacheResMyRole.Perm);
        }
        // A new dictionary keeps the right side apart from the Perm container just assigned.
        cacheDict = new ResDict();
        LoadingManager.instance.XMove(0.55f);
        if (Log.business)
            Debug.LogError("Load my npcRole " + (DateTime.Now - last).TotalMilliseconds + " ms ,total " + (DateTime.Now - total).TotalMilliseconds + "ms, " + LoadCountToString());
        last = DateTime.Now;

        //3.载入战斗场景

        #region 载入battle场景

        LoadingManager.instance.StopMove();

        // This battle type loads the right team through the coroutine loader whatever
        // IsGuideLoading says. PVE and TEST battles load the gate's NPCs unless
        // TestRoleSkill.isChangePos is set. Every other type uses TeamLoader.
        if (BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVE_STARPVE)  //星战积分赛
        {
            yield return mb.StartCoroutine(LoadTeamSkill(BattleInstance.PosInfo.right[0].attackers, cacheDict));
            yield return new WaitForEndOfFrame();
        }
        else if (BattleInstance.instance.IsPVE() || BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.TEST)
        {
            if (TestRoleSkill.isChangePos == false)
            {
                // NPCs for the current gate and model come from config; a null or empty list loads
                // nothing and leaves the bar at 0.55.
                List<NpcRole> nrs = XmlSysConfig.ShowNpcRole(BattleInstance.instance.CURR_BATTLE_GATEID,
                    BattleInstance.instance.CURR_BATTLE_MODEL);
                int loaded = 0;
                if (nrs != null && nrs.Count > 0)
                {
                    foreach (NpcRole item in nrs)
                    {
                        // An NPC with angerMax above zero also loads its shift model and shift
                        // attack effects.
                        bool isShift = item.angerMax > 0;
                        LoadSkillSync(cacheDict, item.skillId, isShift);
                        LoadAttackSync(cacheDict, item.modelId, isShift);
                        LoadModelSync(cacheDict, item.modelId, 0, isShift);
                        loaded++;
                        // Progress spans 0.6 to 0.85: with 4 NPCs the bar moves to 0.6625, 0.725,
                        // 0.7875 and then 0.85.
                        LoadingManager.instance.XMove((loaded * 0.25f) / nrs.Count + 0.6f);
                        yield return new WaitForEndOfFrame();
                    }
                }
            }
            else
            {
                TeamLoader.Invoke(BattleInstance.PosInfo.right[0].attackers, cacheDict);
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            TeamLoader.Invoke(BattleInstance.PosInfo.right[0].attackers, cacheDict);
            yield return new WaitForEndOfFrame();
        }

        #endregion

        // Pets are skipped only in TEST battles; the battle UI loads for every type.
        if (BattleInstance.instance.BATTLE_TYPE != RoleExecuteType.TEST)
        {
            yield return mb.StartCoroutine(LoadPetAbout(cacheDict));
        }
        yield return mb.StartCoroutine(LoadBattleUI());
        LoadingManager.instance.XMove(0.9f);
        if (Log.business)
            Debug.LogError("Load enemy npcRole " + (DateTime.Now - last).TotalMilliseconds + " ms ,total " + (DateTime.Now - total).TotalMilliseconds + "msms, totalLoadCount:" + LoadCountToString());
        last = DateTime.Now;
        // Right-side resources reach dict only here, after pets were added to the same cacheDict.
        dict.CopyFrom(cacheDict);
        yield return new WaitForEndOfFrame();

        #region load more

        if (LoadMore != null)
            yield return mb.StartCoroutine(LoadMore);

        #endregion

        Finish = true;
        if (Log.business)
            Debug.LogError("Load scence over " + (DateTime.Now - last).TotalMilliseconds + " ms ,total " + (DateTime.Now - total).TotalMilliseconds + "ms, totalLoadCount:" + LoadCountToString());
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// For each attacker: model with its modelExtra, then attack effects, then skill effects; anger
    /// above zero adds the shift variants of all three.
    /// </summary>
    private void LoadTeamSkillSync(List<Attacker> list, ResDict cacheDict)
    {
        //4.预加载队伍模型，技能特效，变身技能特效
        foreach (Attacker item in list)
        {
            bool isShift = item.anger > 0;
            LoadModelSync(cacheDict, item.roleInfo.modelId, item.roleInfo.modelExtra, isShift);
            LoadAttackSync(cacheDict, item.roleInfo.modelId, isShift);
            LoadSkillSync(cacheDict, item.roleInfo.skillId, isShift);
        }
    }

    /// <summary>
    /// Coroutine form of LoadTeamSkillSync with the same order and shift rule, waiting on each load
    /// in turn and logging the time elapsed since the team started.
    /// </summary>
    private IEnumerator LoadTeamSkill(List<Attacker> list, ResDict cacheDict)
    {
        DateTime t = DateTime.Now;

        //4.预加载队伍模型，技能特效，变身技能特效
        foreach (Attacker item in list)
        {
            bool isShift = item.anger > 0;
            yield return mb.StartCoroutine(LoadModel(cacheDict, item.roleInfo.modelId, item.roleInfo.modelExtra, isShift));
            yield return mb.StartCoroutine(LoadAttack(cacheDict, item.roleInfo.modelId, isShift));
            yield return mb.StartCoroutine(LoadSkill(cacheDict, item.roleInfo.skillId, isShift));
            Log.b("Loading: atacker: " + item.roleId + "  times:" + (DateTime.Now - t).TotalMilliseconds);
        }
    }

    /// <summary>
    /// Roles 3, 1 and 19 load model, attack and skill with shift variants, role 1144 loads all
    /// three without shift, and any other role loads only its model. The attacker's anger is not
    /// read here.
    /// </summary>
    private void LoadTeamSkillGuiderSync(List<Attacker> list, ResDict cacheDict)
    {
        DateTime t = DateTime.Now;

        //4.预加载队伍模型，技能特效，变身技能特效
        foreach (Attacker item in list)
        {
            bool isShift = false;
            if (item.roleId == 3 || item.roleId == 1 || item.roleId == 19)
                isShift = true;

            LoadModelSync(cacheDict, item.roleInfo.modelId, item.roleInfo.modelExtra, isShift);
            if (item.roleId == 3 || item.roleId == 1 || item.roleId == 19 || item.roleId == 1144)
            {
                LoadAttackSync(cacheDict, item.roleInfo.modelId, isShift);
                LoadSkillSync(cacheDict, item.roleInfo.skillId, isShift);
            }
            Log.b("Loading: atacker: " + item.roleId + "  times:" + (DateTime.Now - t).TotalMilliseconds);
        }
    }

    /// <summary>
    /// Fills ResInstance.cacheResMyRole, creating it if needed. It loads each role from LoginLoad,
    /// then the LoginModelLoad models missing from the default role ids, then calls
    /// ResetPermContainer.
    /// </summary>
    private IEnumerator LoadTeamSkill()
    {
        //暂时过滤已加载资源
        CacheComplexRes cacheDict = ResInstance.instance.cacheResMyRole;
        if (cacheDict == null)
        {
            cacheDict = new CacheComplexRes();
            ResInstance.instance.cacheResMyRole = cacheDict;
        }
        //4.预加载队伍模型，技能特效，变身技能特效
        List<PlayerRole> prlist = Global.cacheStrategry.LoginLoad();
        // The float denominator gives float division and reserves two steps beyond the role list;
        // with 3 roles it is 5 and the bar reads 0.2, 0.4 and 0.6 after them.
        float count = prlist.Count + 2;
        int loaded = 0;
        foreach (PlayerRole item in prlist)
        {
            yield return mb.StartCoroutine(LoadPlayerRole(item, cacheDict));
            loaded++;
            LoadingManager.instance.XMove(loaded / count);
            yield return new WaitForEndOfFrame();
        }

        //4.预加载未召唤模型
        List<RoleConfig> list = Global.cacheStrategry.LoginModelLoad();
        List<int> rids = UserInstance.instance.playerExtra.playerDefaultRole.rIds;
        ResDict rs = new ResDict(); //临时用
        foreach (RoleConfig rc in list)
        {
            // Models whose id is in the default role id list are skipped and do not advance the
            // bar.
            if (!rids.Contains(rc.id))
            {
                LoadModelSync(rs, rc.id, 0, false);
                loaded++;
                LoadingManager.instance.XMove(loaded / count);
                yield return new WaitForEndOfFrame();
            }
        }

        cacheDict.ResetPermContainer();
        yield return new WaitForEndOfFrame();

        Finish = true;

        yield break;
    }

    private IEnumerator LoadRoleModel(RoleConfig rc, CacheComplexRes resCache)
    {
        ResDict dict = new ResDict();
        yield return mb.StartCoroutine(LoadModel(dict, rc.id, 0, false));
    }

    private IEnumerator LoadPlayerRole(PlayerRole item, CacheComplexRes resCache)
    {
        // Model and attack use roleId directly, with suit as the model variant. The skill id comes
        // from the matching RoleConfig, and a role missing from RoleList gets a log line instead
        // of a skill load.
        bool isShift = item.angerMax > 0;
        ResDict dict = new ResDict();
        LoadModelSync(dict, item.roleId, item.suit, isShift);
        LoadAttackSync(dict, item.roleId, isShift);
        RoleConfig rc = XmlSysConfig.RoleList.Find(delegate (RoleConfig a)
        {
            return a.id == item.roleId;
        });
        if (rc != null)
        {
            LoadSkillSync(dict, rc.skill1, isShift);
        }
        else
        {
            Debug.Log("查无此人  id:" + item.roleId);
        }
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// The enemy pet always comes first. In this battle type with a non-empty helper list, helper
    /// pets take the place of the player's default pets. Ids missing from PetConfigDict are
    /// skipped.
    /// </summary>
    private IEnumerator LoadPetAbout(ResDict cacheDict)
    {
        List<int> list = new List<int>();
        if (BattleInstance.instance.BATTLE_TYPE == RoleExecuteType.PVE_STARPVE && StarCardView.HelpPlayerPet != null && StarCardView.HelpPlayerPet.Count > 0)
        {
            list.Add(BattleInstance.PosInfo.enemyPetId);

            foreach (PlayerPet item in StarCardView.HelpPlayerPet)
            {
                list.Add(item.petId);
            }
        }
        else
        {
            list.Add(BattleInstance.PosInfo.enemyPetId);
            list.AddRange(UserInstance.instance.playerExtra.playerDefaultRole.pIds);
        }

        foreach (int id in list)
        {
            PetConfig pc = null;
            XmlSysConfig.PetConfigDict.TryGetValue(id, out pc);
            if (pc != null)
            {
                yield return mb.StartCoroutine(LoadModel(cacheDict, pc.modelId, 0, false));
                yield return mb.StartCoroutine(LoadSkill(cacheDict, pc.skillId, false));
            }
        }
    }

    /// <summary>
    /// Yields one frame first, then caches the victory and failure prefabs in cacheResBattleUI.
    /// </summary>
    private IEnumerator LoadBattleUI()
    {
        yield return null;

        LoadUI(ResInstance.instance.cacheResBattleUI, "UIPrefab/BattleVictory/Prefab_BattleVictory");
        LoadUI(ResInstance.instance.cacheResBattleUI, "UIPrefab/BattleFail/Prefab_BattleFail");
    }

    /// <summary>
    /// Resources.Load returns null for a missing path and that null is stored, so a later call
    /// tries again because only a non-null entry counts as cached.
    /// </summary>
    private void LoadUI(ResDict dic, string path)
    {
        GameObject go;
        dic.TryGetValue(path, out go);
        if (go == null)
        {
            go = Resources.Load(path) as GameObject;
            dic[path] = go;
        }
    }

    private IEnumerator LoadSkill(ResDict dict, int skillId, bool isShift)
    {
        // Skill 7 gives the key skill/7/normal/, which is passed with GamePrefab/Fxs/ to
        // CacheComplexRes when the dictionary lacks it.
        string normalKey = "skill/" + skillId + "/normal/";
        if (!dict.HasKey(normalKey))
        {
            yield return mb.StartCoroutine(LoadAllFx(dict, normalKey));
        }

        yield return null;
    }

    private void LoadSkillSync(ResDict dict, int skillId, bool isShift)
    {
        string normalKey = "skill/" + skillId + "/normal/";
        if (!dict.HasKey(normalKey))
        {
            LoadFxSync(dict, normalKey);
        }
    }

    private void LoadAttackSync(ResDict dict, int modelId, bool isShift)
    {
        Debug.Log("LoadAttackSync modelId " + modelId + " isShift " + isShift);
        // ac is looked up before the modelId > 2000 early return. A modelId with no entry keeps
        // its own id for the effect folder.
        AttackConst ac = XmlSysConfig.AttackConstList.Find(delegate (AttackConst a)
        {
            return a.id == modelId;
        });
        // Ids above 2000 load no attack effects at all; the coroutine LoadAttack has no such
        // cutoff.
        if (modelId > 2000)
            return;
        if (ac != null && ac.artEffectA != null && ac.artEffectA != string.Empty)
        {
            // The last underscore-separated part replaces the id: an artEffectA of a_105 gives
            // role/105/normal/. A non-numeric last part makes int.Parse throw.
            string[] info = ac.artEffectA.Split('_');
            modelId = int.Parse(info[info.Length - 1]);
        }

        string normalKey = "role/" + modelId + "/normal/";
        if (!dict.HasKey(normalKey))
        {
            LoadFxSync(dict, normalKey);
        }
        string shiftKey = "role/" + modelId + "/shift/";
        // The shift folder loads only when isShift is true; the normal folder loads whenever it is
        // absent.
        if (isShift && !dict.HasKey(shiftKey))
        {
            LoadFxSync(dict, shiftKey);
        }
    }

    private IEnumerator LoadAttack(ResDict dict, int modelId, bool isShift)
    {
        AttackConst ac = XmlSysConfig.AttackConstList.Find(delegate (AttackConst a)
        {
            return a.id == modelId;
        });
        // Same id remapping as LoadAttackSync, including the int.Parse failure on a non-numeric
        // last part.
        if (ac != null && ac.artEffectA != null && ac.artEffectA != string.Empty)
        {
            string[] info = ac.artEffectA.Split('_');
            modelId = int.Parse(info[info.Length - 1]);
        }

        string normalKey = "role/" + modelId + "/normal/";
        if (!dict.HasKey(normalKey))
        {
            yield return mb.StartCoroutine(LoadAllFx(dict, normalKey));
        }
        string shiftKey = "role/" + modelId + "/shift/";
        if (isShift && !dict.HasKey(shiftKey))
        {
            yield return mb.StartCoroutine(LoadAllFx(dict, shiftKey));
        }
    }

    /// <summary>
    /// Runs synchronously; the coroutine form only lets callers yield on it.
    /// </summary>
    private IEnumerator LoadModel(ResDict dict, int modelId, int suit, bool isShift)
    {

        LoadModelSync(dict, modelId, suit, isShift);

        yield break;
    }

    public void LoadFxSync(ResDict dict, string modelName)
    {
        string path = "GamePrefab/Fxs/";
        CacheComplexRes.LoadAllAndCheckCache(dict, path, modelName);
    }

    public void LoadModelSync(ResDict dict, string modelName)
    {
        string path = "GamePrefab/CharactorModel/";
        CacheComplexRes.LoadAndCheckCache(dict, path, modelName);
    }

    public void LoadModelSync(ResDict dict, int modelId, int suit, bool isShift)
    {
        string path = "GamePrefab/CharactorModel/";
        string normalRcModelName = DataHelper.GarmentModleName(modelId, suit);
        
        CacheComplexRes.LoadAndCheckCache(dict, path, normalRcModelName);
        if (isShift)
        {
            // The shift model name is built directly: model 12 gives M12R, loaded from the same
            // folder as the normal model.
            string shiftRcModelName = "M" + modelId + "R";
            CacheComplexRes.LoadAndCheckCache(dict, path, shiftRcModelName);
        }
    }

    /// <summary>
    /// Synchronous load wrapped so coroutine callers can yield on it.
    /// </summary>
    private IEnumerator LoadAllFx(ResDict dict, string name)
    {
        LoadFxSync(dict, name);
        yield break;
    }
}
