/*
 * Static cache of game configuration tables. Most tables are loaded on the first read of their
 * property through GetXmlListByName, which returns the list from DbUtil.LoadConfig, and are then
 * kept in a static field for later reads. Several getters also build lookup dictionaries as they
 * load: gates by chapter and section, equipment by type and level, NPC roles by gate and mode,
 * pets by id, and guide steps by a three-part key. Lookup methods such as RoleEquip, ShowNpcRole
 * and GetGuiderInfo therefore find entries only after the matching list property has been read
 * once. FuncMall, SkillLevelList and suitConfig are filled by outside callers instead, and
 * SaveXmlListByName writes one "done" flag back into an XML file.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using UnityEngine;
using LitJson;
using Assets.Script.UI.Model;
using DG.Tweening;
using ConsoleApplication1;
using Object = System.Object;

public class XmlSysConfig
{
    private static Dictionary<string, string> versionInfo = new Dictionary<string, string>();

    public static List<WantStrong> strongList;
    /// <summary>
    /// Loads on first read and then returns the cached list. The backing field is public, so
    /// setting it to null makes the next read load the table again.
    /// </summary>
    public static List<WantStrong> StrongList
    {
        get
        {
            if (strongList == null)
            {
                strongList = GetXmlListByName<WantStrong>();
            }
            return strongList;
        }
    }

    //
    //          系统配置  数值详细内容明细
    //



    public static List<RoleConfig> roleList;
    public static List<RoleConfig> RoleList
    {
        get
        {
            if (roleList == null)
            {
                roleList = GetXmlListByName<RoleConfig>();
            }
            return roleList;
        }
    }

    /// <summary>
    /// Scans RoleList in order and returns the first entry with a matching id. If no entry matches,
    /// it returns a new default RoleConfig instead of null, so callers cannot tell a missing id
    /// from a real entry by a null check.
    /// </summary>
    public static RoleConfig FindRole(int roleId)
    {
        foreach (RoleConfig role in RoleList)
        {
            if (role.id == roleId)
            {
                return role;
            }
        }
        return new RoleConfig();
    }

    //
    //          系统配置  闯关系统数值配置
    //
    public static Dictionary<int, List<GateDefine>> StructGateDefine = new Dictionary<int, List<GateDefine>>();
    //新项目按  章节  机关  关卡  区分   
    public static Dictionary<int, Dictionary<int, List<GateDefine>>> ChapterGateDefine = new Dictionary<int, Dictionary<int, List<GateDefine>>>();
    public static Dictionary<int, GateDefine> SingleGateDefine = new Dictionary<int, GateDefine>();
    
    //这个是完成之后，要领奖励的星数
    public static List<GateStarAward> GateStarAward;
    /// <summary>
    /// Filled by the GateDefine getter, which also builds the three gate indexes the first time it
    /// runs.
    /// </summary>
    private static List<GateDefine> _gateDefine;
    //gate.xml = GateDefine
    public static List<GateDefine> GateDefine
    {
        get
        {
            if (_gateDefine == null)
            {
                _gateDefine = GetXmlListByName<GateDefine>();
                // The two grouped indexes are recreated here, but SingleGateDefine is only added
                // to, so it keeps any entries it already held.
                StructGateDefine = new Dictionary<int, List<GateDefine>>();
                ChapterGateDefine = new Dictionary<int, Dictionary<int, List<GateDefine>>>();
                // This reads the property again. Because _gateDefine was assigned just above, the
                // nested read returns the list at once and does not repeat the build.
                foreach (GateDefine gate in GateDefine)
                {
                    // If several gates share a gateId, the last one read wins.
                    SingleGateDefine[gate.gateId] = gate;
                    // Flattens chapter and section into one key, for example chapter 2, section 3
                    // gives (2-1)*10+3 = 13. Keys stay distinct only while sectionId stays between
                    // 1 and 10.
                    int num = (gate.chapterId - 1) * 10 + gate.sectionId;
                    if (!StructGateDefine.ContainsKey(num))
                    {
                        StructGateDefine[num] = new List<GateDefine>();
                    }
                    StructGateDefine[num].Add(gate);
                    if (!ChapterGateDefine.ContainsKey(gate.chapterId))
                    {
                        ChapterGateDefine[gate.chapterId] = new Dictionary<int, List<GateDefine>>();
                    }
                    // ChapterGateDefine groups the same gates in two levels, first by chapterId
                    // and then by sectionId, and keeps the order in which they were read.
                    Dictionary<int, List<GateDefine>> chapter = ChapterGateDefine[gate.chapterId];
                    if (!(chapter.ContainsKey(gate.sectionId)))
                    {
                        chapter[gate.sectionId] = new List<GateDefine>();
                    }
                    chapter[gate.sectionId].Add(gate);
                }
            }
            return _gateDefine;
        }
    }

    private static List<HouseItem> _houseItem;
    /// <summary>
    /// The setter lets callers replace the cached list. Assigning null makes the next read load the
    /// table again.
    /// </summary>
    public static List<HouseItem> houseItem
    {
        get
        {
            if (_houseItem == null)
            {
                _houseItem = GetXmlListByName<HouseItem>();
            }
            return _houseItem;
        }
        set { _houseItem = value; }

    }

    //角色服饰列表
    public static List<RoleGarmentConf> roleGarment;

    private static List<RelationConf> relationConf;
    public static List<RelationConf> RelationConf
    {
        get
        {
            if (relationConf == null)
            {
                relationConf = GetXmlListByName<RelationConf>();
            }
            return relationConf;
        }
    }

    //资源文件列表
    public static List<ResEntry> resEntry;
    //资源文件
    public static string resVersion;

    //
    //          系统配置  角色装备范本配置
    //

    private static List<RoleEquipConf> roleEquipList;

    //装备类
    public static List<ItemBase> itemList;

    //查找功能商城数据表
    public static Dictionary<string, FuncMall> FuncMall = new Dictionary<string, FuncMall>();

    //初始化所有的功能商城数据表
    public static void InitFuncMallList(List<FuncMall> list)
    {
        // Adds to the existing dictionary without clearing it. A name that is already present,
        // from an earlier call or earlier in the same list, is overwritten by the later entry.
        foreach (FuncMall funcNpcDefine in list)
        {
            if (FuncMall.ContainsKey(funcNpcDefine.name))
            {
                FuncMall[funcNpcDefine.name] = funcNpcDefine;
                continue;
            }
            FuncMall.Add(funcNpcDefine.name, funcNpcDefine);
        }
    }

    //显示某个商城
    public static FuncMall ShowFuncMall(string key)
    {
        // Returns null when no mall with that name has been registered through InitFuncMallList.
        FuncMall returnItem = null;
        FuncMall.TryGetValue(key, out returnItem);
        return returnItem;
    }



    private static Dictionary<string, RoleEquipConf> _RoleEquipDict = new Dictionary<string, RoleEquipConf>();
    //读取种角色类型level下的装备情况
    public static List<RoleEquipConf> RoleEquipList
    {
        get
        {
            if (roleEquipList == null)
            {
                roleEquipList = GetXmlListByName<RoleEquipConf>();
                // The lookup is rebuilt only on this first load, so RoleEquip returns null for
                // every key until RoleEquipList has been read once.
                _RoleEquipDict.Clear();
                foreach (RoleEquipConf item in roleEquipList)
                {
                    // Keys have the form "type-level", for example type 2 and level 5 give "2-5".
                    // A later row with the same pair replaces the earlier one.
                    _RoleEquipDict[string.Format("{0}-{1}", item.type, item.level)] = item;
                }
            }
            return roleEquipList;
        }
    }
    /// <summary>
    /// Builds the same "type-level" key as the RoleEquipList getter and returns null when the pair
    /// is not present.
    /// </summary>
    public static RoleEquipConf RoleEquip(int type, int level)
    {
        RoleEquipConf conf = null;
        _RoleEquipDict.TryGetValue(type+"-"+level, out conf );
        return conf;
    }

    //
    //          系统配置  功技能等级数值
    //

    public static Dictionary<string, string> SkillLevelList = new Dictionary<string, string>();

    //初始化所有的技能数据表
    public static void InitSkillLevelList(List<SingleSkillLevel> list)
    {
        // Later entries with the same key overwrite earlier ones, and keys from previous calls are
        // kept.
        foreach (SingleSkillLevel levelConfig in list)
        {
            SkillLevelList[levelConfig.k] = levelConfig.v;
        }
    }


    //装备类
    public static List<ItemBase> ItemList
    {
        get
        {
            if (itemList == null)
            {
                itemList = XmlSysConfig.GetXmlListByName<ItemBase>();
            }
            return itemList;
        }
    }

    //技能逻辑
    public static List<SkillConst> SkillList = new List<SkillConst>();

    //
    //          技能开启条件逻辑
    //

    private static List<SkillOpen> skillOpenList;
    public static List<SkillOpen> SkillOpenList
    {
        get
        {
            if (skillOpenList == null)
            {
                // This table comes from SkillOpen.GetConfig rather than from GetXmlListByName.
                skillOpenList = SkillOpen.GetConfig();
            }
            return skillOpenList;
        }
    }

    //
    //          属性详细解释
    //

    private static List<string> attrHelp;

    public static List<string> AttrHelp
    {
        get 
        {
            List<string> List = new List<string>();
            return List;
        }

    }

    //
    //          系统配置  合成数据
    //

    public static List<Combine> combineList;
    public static List<Combine> CombineList
    {
        get
        {
            if (combineList == null)
            {
                combineList = XmlSysConfig.GetXmlListByName<Combine>();
            }
            return combineList;
        }
    }

    //
    //          系统配置  关卡机关角色分配      玩家和NPC配置
    //

    public static List<NpcRole> ncpRoleList;
    /// <summary>
    /// Holds NPC roles grouped by a "gateId-mode" string key. The getter fills it when NcpRoleList
    /// is first read.
    /// </summary>
    private static EasyListDict<string, List<NpcRole>> _npcRoleDict = new EasyListDict<string, List<NpcRole>>(()=> { return new List<NpcRole>(); });
    public static List<NpcRole> NcpRoleList
    {
        get
        {
            if (ncpRoleList == null)
            {
                ncpRoleList = XmlSysConfig.GetXmlListByName<NpcRole>();
                _npcRoleDict.Clear();
                foreach (NpcRole item in ncpRoleList)
                {
                    // Each role is appended to the list for its key, for example gate 101 and mode
                    // 2 go under "101-2", and rows keep their table order.
                    _npcRoleDict.Get(string.Format("{0}-{1}",item.gateId,item.mode)).Add(item);
                }
            }
            return ncpRoleList;
        }
    }
    
    /// <summary>
    /// Reads the grouping built by NcpRoleList, so that property must have been read first for any
    /// roles to be found.
    /// </summary>
    public static List<NpcRole> ShowNpcRole(int gateId,int mode)
    {
        return _npcRoleDict[gateId + "-" + mode];
    }

    //
    //          系统配置  关卡机关角色分配      玩家和NPC配置  形象
    //

    public static List<NpcRoleConfig> npcRoleConfig;
    public static List<NpcRoleConfig> NpcRoleConfig
    {
        get
        {
            if (npcRoleConfig == null)
            {
                npcRoleConfig = XmlSysConfig.GetXmlListByName<NpcRoleConfig>();
            }
            return npcRoleConfig;
        }
    }

    /// <summary>
    /// Built separately from the NpcRoleConfig list. It loads the table again itself instead of
    /// reusing the cached list.
    /// </summary>
    private static Dictionary<int, NpcRoleConfig> npcRoleConfigs=new Dictionary<int, NpcRoleConfig>();

    public static  Dictionary<int, NpcRoleConfig> NpcRoleConfigDict
    {
        get
        {
            // An empty dictionary counts as not loaded, so the table is read and indexed here. A
            // later row with the same modelId replaces the earlier one.
            if (npcRoleConfigs.Count == 0)
            {
                List<NpcRoleConfig> list = XmlSysConfig.GetXmlListByName<NpcRoleConfig>();
                foreach (NpcRoleConfig each in list)
                {
                    npcRoleConfigs[each.modelId] = each;
                }
            }
            return npcRoleConfigs;
        }
    }
    
    /// <summary>
    /// Never returns null. An unknown modelId gets a new NpcRoleConfig that carries that id and
    /// empty name and description strings.
    /// </summary>
    public static NpcRoleConfig NpcRoleInfo(int modelId)
    {
        NpcRoleConfig info = null;
        bool ret = NpcRoleConfigDict.TryGetValue(modelId, out info);
        if (ret)
        {
            return info;
        }
        info = new NpcRoleConfig();
        info.modelId = modelId;
        info.name = string.Empty;
        info.description = string.Empty;
        return info;
    }

    //
    //          系统配置  攻击类型
    //

    public static List<AttackConst> attackConstList;
    public static List<AttackConst> AttackConstList
    {
        get
        {
            if (attackConstList == null)
            {
                attackConstList = XmlSysConfig.GetXmlListByName<AttackConst>();
            }
            return attackConstList;
        }
    }

    //
    //          系统配置  挑战规则
    //

    public static List<ChallengeDefine> challengeDefineList;
    public static List<ChallengeDefine> ChallengeDefineList
    {
        get
        {
            if (challengeDefineList == null)
            {
                challengeDefineList = XmlSysConfig.GetXmlListByName<ChallengeDefine>();
            }
            return challengeDefineList;
        }
    }

    //
    //          系统配置  对话配置
    //

    private static List<GateTalkInfo> gateTalkInfo;
    public static List<GateTalkInfo> GateTalkInfo
    {
        get
        {
            if (gateTalkInfo == null)
            {
                gateTalkInfo = XmlSysConfig.GetXmlListByName<GateTalkInfo>();
            }
            return gateTalkInfo;
        }
    }

    //
    //          系统配置  基础配置表
    //

    public static List<RoleBase> roleBaseList;
    public static List<RoleBase> RoleBaseList
    {
        get
        {
            if (roleBaseList == null)
            {
                roleBaseList = XmlSysConfig.GetXmlListByName<RoleBase>();
            }
            return roleBaseList;
        }
    }
    //成就数据表
    private static List<QuestDefine> achieDefineList;
    public static List<QuestDefine> AchieDefineList
    {
        get
        {
            if (achieDefineList == null)
            {
                achieDefineList = XmlSysConfig.GetXmlListByName<QuestDefine>();
            }
            return achieDefineList;
        }
    }

    //任务数据表
    private static List<DailyQuestDefine> taskDefineList;
    public static List<DailyQuestDefine> TaskDefineList
    {
        get
        {
            if (taskDefineList == null)
            {
                taskDefineList = XmlSysConfig.GetXmlListByName<DailyQuestDefine>();
            }
            return taskDefineList;
        }
    }

    //活跃度数据表
    private static List<AchievementAward> activeList;
    public static List<AchievementAward> ActiveDefineList
    {
        get
        {
            if (activeList == null)
            {
                activeList = XmlSysConfig.GetXmlListByName<AchievementAward>();
            }
            return activeList;
        }
    }

    public static List<FaceConst> faceConst;
    public static List<HouseConfig> houseConfig;
    public static List<HouseAddressConfig> houseAddressConfig;

    /// <summary>
    /// Every lazy table getter goes through this method. It returns the list field of
    /// DbUtil.LoadConfig's result, and any exception from loading passes on to the caller.
    /// </summary>
    public static List<T> GetXmlListByName<T>() where T : Complex
    {

        try
        {
            return DbUtil.LoadConfig<T>().list;
        }
        catch (Exception e)
        {
            throw e;
        }
    }
    /// <summary>
    /// Updates one entry in an XML file under the persistent data path. The entry is the one whose
    /// "key" child equals resEntry.key, and its "done" child is set to resEntry.done.
    /// </summary>
    public static void SaveXmlListByName(Object obj, string xmlName, ResEntry resEntry)
    {
        // The file name is xmlName with ".xml" added, placed directly after the path returned by
        // the save-path helper.
        string path = ToolFile.instance.getSavePath_PersistentDataPath() + xmlName + ".xml";
        try
        {
            // A missing file is only logged, and the method returns without creating it.
            if (!File.Exists(path))
            {
                Debug.Log("没有发现在此文件");
                return;
            }
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, XmlDocument does not fetch external resources such as DTDs while
            // loading.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(path);
            XmlElement root = xmlDoc.DocumentElement;
            // Requires an entry with this key to exist in the file, because the loop below reads
            // ele without a null check.
            XmlElement ele = FindElement(xmlDoc, resEntry.key);
            for (int i = 0; i < ele.ChildNodes.Count; i++)
            {
                if (ele.ChildNodes[i].Name == "done")
                {
                    // Writes the flag as the lowercase text "true" or "false" into the last child
                    // node, which is the text of the "done" element.
                    ele.ChildNodes[i].LastChild.Value = resEntry.done.ToString().ToLower();
                }
            }
            xmlDoc.Save(path);
        }
        catch (Exception e)
        {
            throw e;
        }
    }
    /// <summary>
    /// Searches only the direct children of the root element. It returns the first child that has a
    /// "key" element whose last child's value equals str, or null when none matches.
    /// </summary>
    private static XmlElement FindElement(XmlDocument xmlDoc, string str)
    {
        XmlElement root = xmlDoc.DocumentElement;
        foreach (XmlElement xe in root)
        {
            for (int i = 0; i < xe.ChildNodes.Count; i++)
            {
                if (xe.ChildNodes[i].Name == "key" && xe.ChildNodes[i].LastChild.Value == str)
                {
                    return xe;
                }
            }
        }
        return null;
    }
    //
    //          系统配置  套装信息
    //
    public static Dictionary<int, List<int>> suiIdList;
    public static List<SuitConf> suitConfig;
    /// <summary>
    /// Built once from suitConfig, which is never loaded here, so callers must assign suitConfig
    /// before the first read.
    /// </summary>
    public static Dictionary<int, List<int>> suitConfiIdList
    {
        get
        {
            if (suiIdList == null)
            {
                suiIdList = new Dictionary<int, List<int>>();
                // For each suit id, collects its nonzero itemId1 to itemId6 values in order, for
                // example 5, 0, 7, 0, 0, 0 gives [5, 7]. Rows that share an id append to the same
                // list.
                foreach (SuitConf suitConfi in suitConfig)
                {
                    if (!suiIdList.ContainsKey(suitConfi.id))
                    {
                        suiIdList.Add(suitConfi.id, new List<int>());
                    }
                    if (suitConfi.itemId1 != 0)
                    {
                        suiIdList[suitConfi.id].Add(suitConfi.itemId1);
                    }
                    if (suitConfi.itemId2 != 0)
                    {
                        suiIdList[suitConfi.id].Add(suitConfi.itemId2);
                    }
                    if (suitConfi.itemId3 != 0)
                    {
                        suiIdList[suitConfi.id].Add(suitConfi.itemId3);
                    }
                    if (suitConfi.itemId4 != 0)
                    {
                        suiIdList[suitConfi.id].Add(suitConfi.itemId4);
                    }
                    if (suitConfi.itemId5 != 0)
                    {
                        suiIdList[suitConfi.id].Add(suitConfi.itemId5);
                    }
                    if (suitConfi.itemId6 != 0)
                    {
                        suiIdList[suitConfi.id].Add(suitConfi.itemId6);
                    }
                }
            }
            return suiIdList;
        }
    }
    //
    //          系统配置  VIP特权
    //

    private static List<VipConst> vipConst;
    public static List<VipConst> VipConst
    {
        get
        {
            if (vipConst == null)
            {
                vipConst = XmlSysConfig.GetXmlListByName<VipConst>();
            }
            return vipConst;
        }
    }

    //
    //          系统配置  引导步骤
    //

    public static List<GuiderInfo> guiderInfo;

    public static List<GuiderInfoLinked> GuiderLinkedListInfo
    {
        get
        {
            // Reading GuiderInfo forces the table to load, and loading builds
            // guiderLinkedListInfo. Without this read the getter could return null.
            List<GuiderInfo> info = GuiderInfo; // 确保在这之上创建
            return guiderLinkedListInfo;
        }
    }

    public static List<GuiderInfo> GuiderInfo
    {
        get
        {
            if (guiderInfo == null)
            {
                guiderInfo = XmlSysConfig.GetXmlListByName<GuiderInfo>();

                // The linked nodes and guiderDict are rebuilt only when the guide table first
                // loads.
                guiderLinkedListInfo = CreateLinkedList(guiderInfo);
            }
            return guiderInfo;
        }
    }

    private static List<GuiderInfoLinked> guiderLinkedListInfo;
    private static Dictionary<string, GuiderInfoLinked> guiderDict = new Dictionary<string, GuiderInfoLinked>();

    
    /// <summary>
    /// Works in two passes. The first pass creates a node for each row and indexes it by
    /// "bigid,smallid,tinyId". The second pass links each node to the node named by its nextStep.
    /// The passes must stay in this order because a step can point to a row later in the table.
    /// </summary>
    public static List<GuiderInfoLinked> CreateLinkedList(List<GuiderInfo> list)
    {
        List<GuiderInfoLinked> ret = new List<GuiderInfoLinked>();
        guiderDict.Clear();

        // 建立每一个元素，以及他在表中的每一个index，更重要的，生成用guiderInfo作为参数的key等之间的关系
        for (int i = 0; i < list.Count; ++i)
        {
            GuiderInfo info = list[i];
            // The third argument is the row's index in the table.
            GuiderInfoLinked item = new GuiderInfoLinked(info, null, i);
            ret.Add(item);
            string key = info.bigid + "," + info.smallid + "," + info.tinyId;
            // A duplicate key is logged but still overwrites the earlier node, so lookups reach
            // only the last row with that key.
            if (guiderDict.ContainsKey(key))
            {
                Log.Exception("key:" + key + " exists");
            }
            guiderDict[key] = item;
        }

        // 接下来建立每一个元素之间的联系，next和prev之间的联系
        for (int i = 0; i < ret.Count; ++i )
        {
            // nextStep must use the same comma-separated three-part form as the keys, for example
            // "1,2,0".
            string nextKey = ret[i].guiderInfo.nextStep;
            GuiderInfoLinked nextLinkedInfo = null;
            if (nextKey != null && nextKey != string.Empty)
            {
                guiderDict.TryGetValue(nextKey, out nextLinkedInfo);
            }
            // An empty or unknown nextStep is logged, and the node keeps a null Next.
            if (nextLinkedInfo == null)
            {
                Log.Exception(ret[i].guiderInfo.bigid + ":" + ret[i].guiderInfo.smallid + "next is null");
            }
            ret[i].Next = nextLinkedInfo;
        }

        return ret;
    }

    /// <summary>
    /// Builds the key in the same form as CreateLinkedList, for example (1, 2, 0) gives "1,2,0". It
    /// returns null for unknown steps or when the guide table has not been loaded yet.
    /// </summary>
    public static GuiderInfoLinked GetGuiderInfo(int bigStep, int smallStep, int tinyStep)
    {
        GuiderInfoLinked node = null;
        string key = bigStep + "," + smallStep + "," + tinyStep;
        guiderDict.TryGetValue(key, out node);
        return node;
    }


    //
    //          系统配置  配置每章节闯关等级脸况
    //

    private static List<SectionDefine> sectionDefine;
    //读取数据表
    public static List<SectionDefine> SectionDefine
    {
        get
        {
            if (null == sectionDefine)
            {
                sectionDefine = GetXmlListByName<SectionDefine>();
            }
            return sectionDefine;
        }
    }

    //
    //          系统配置  宠物
    //
    private static List<PetConfig> petConfig;
    //宠物信息
    private static Dictionary<int, PetConfig> _petConfigDict = null;
    public static List<PetConfig> PetConfig
    {
        get
        {
            if (petConfig == null)
            {
                petConfig = XmlSysConfig.GetXmlListByName<PetConfig>();
                // The id dictionary is built only during this first load. A later row with the
                // same id replaces the earlier one.
                _petConfigDict = new Dictionary<int, PetConfig>();
                foreach (PetConfig item in petConfig)
                {
                    _petConfigDict[item.id] = item;
                }
            }
            return petConfig;
        }
    }
    public static Dictionary<int, PetConfig> PetConfigDict
    {
        get
        {
            // Reading PetConfig loads the table and fills _petConfigDict as a side effect.
            if (_petConfigDict == null)
            {
                List<PetConfig> t = PetConfig;
                
            }
            return _petConfigDict;
        }
    }

    //
    //          系统配置  开放等级定义
    //

    private static List<OpenLevelDefine> _openLevelDefine = null;
    public static List<OpenLevelDefine> OpenLevelDefineList
    {
        get
        {
            // Same lazy caching as the other tables, written with an early return.
            if (_openLevelDefine != null)
                return _openLevelDefine;
            _openLevelDefine = GetXmlListByName<OpenLevelDefine>();
            return _openLevelDefine;
        }
    }

    //
    //          系统配置  功能
    //

    private static List<FuncConfig> _funcConfigs;
    public static List<FuncConfig> FuncConfigList
    {
        get
        {
            if (_funcConfigs != null)
                return _funcConfigs;
            _funcConfigs = GetXmlListByName<FuncConfig>();
            return _funcConfigs;
        }
    }

    //
    //          系统配置  花园系统
    //

    //世界1花园
    private static List<HouseSet> houseSet;
    public static List<HouseSet> HouseSet
    {
        get
        {
            if (houseSet == null)
            {
                houseSet = XmlSysConfig.GetXmlListByName<HouseSet>();
            }
            return houseSet;
        }
    }

    //
    //          系统配置  第五章考场系统
    //

    private static List<Question> questionList;
    public static List<Question> QuestionList
    {
        get
        {
            if (questionList == null)
            {
                questionList = XmlSysConfig.GetXmlListByName<Question>();
            }
            return questionList;
        }
    }
    private static Func<List<NpcRole>> ban;
}
