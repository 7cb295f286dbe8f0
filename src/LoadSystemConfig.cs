/*
 * Drives the startup load for the landing screen. StartLoading runs ReadPersistent as a coroutine
 * on the LandLoadingView. That coroutine loads the XML config tables into XmlSysConfig, caches the
 * UI panel prefabs, loads the player's role effects and the icon textures, and finally calls
 * LoadFileFinish on the view. Before each stage, LoadingManager.SubLoad is given the slice of the
 * bar that stage covers, and each stage reports progress inside it through EasyMove or XMove.
 * Stages run strictly one after another because each is awaited with yield return StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using ConsoleApplication1;
using System.Collections.Generic;

using Assets.Script.UI.Model;

public class LoadSystemConfig
{
    public LandLoadingView llv;
    bool needUpdateResource = false;

    /// <summary>
    /// Together with 13, this sets the divisor for DoLoadXml progress: 12 + 13 = 25.
    /// </summary>
    int totalCount = 12;


    int loaded = 0;

    FxsLoader loader;


    public void StartLoading(LandLoadingView llv)
    {
        this.llv = llv;
        // This class is not a MonoBehaviour, so the view hosts all its coroutines.
        llv.StartCoroutine(ReadPersistent());
    }
    List<string> localVersion;
    IEnumerator ReadPersistent()
    {
        Log.i(".......ReadPersistent");
        localVersion = new List<string>();
        LoadingManager.instance.SubLoad(0.05f, 0.2f);
        // localVersion starts empty and is handed on to DoLoadXml and later to afterLoading.
        yield return llv.StartCoroutine(DoLoadXml("All", localVersion));

        

        yield return new WaitForFixedUpdate();


        // Built after the config tables and used by the 0.35 to 0.6 stage.
        loader = new FxsLoader(llv);
        LoadingManager.instance.SubLoad(0.2f, 0.35f);
        yield return llv.StartCoroutine(LoadUIPrefab());
        LoadingManager.instance.SubLoad(0.35f, 0.6f);
        yield return llv.StartCoroutine(loader.LoadFXSMyRole());
        LoadingManager.instance.SubLoad(0.6f, 0.65f);
        // Makes sure the doll-house cache exists before anything fills it.
        if (ResInstance.instance._dollHouse == null)
        {
            ResInstance.instance._dollHouse = new ResDict();
        }

        RenderHelper.CacheStaticDefaultBg();


        // The props icons load while the bar slice is still 0.6 to 0.65. Each following SubLoad
        // opens the slice for the next bundle, and the boss icons take 0.75 to 0.85.
        yield return llv.StartCoroutine(LoadPngInAssetBundle("Res/AssetBundles/Icons/props", "Res/Icos/Props/"));
        LoadingManager.instance.SubLoad(0.65f, 0.75f);
        yield return llv.StartCoroutine(LoadPngInAssetBundle("Res/AssetBundles/Icons/bigheadico", "Res/Icos/BigHeadIco/"));
        LoadingManager.instance.SubLoad(0.75f, 0.85f);
        yield return llv.StartCoroutine(LoadPngInAssetBundle("Res/AssetBundles/Icons/boss", "Res/Icos/Boss/"));
        
        // Hands over to afterLoading, which moves the bar to 0.8 and lets the view fire
        // onComplete.
        afterLoading(localVersion);
    }

    /// <summary>
    /// Warms the UI panel cache from each listed controller's PrefabAttr path, one frame per panel.
    /// Types without the attribute are skipped without a frame or a progress step. With 34 types,
    /// total is 35, so the bar steps 0/35, 1/35 and so on up to 33/35, about 0.94, when every type
    /// carries the attribute.
    /// </summary>
    IEnumerator LoadUIPrefab()
    {
        List<System.Type> list = new List<System.Type>();
        list.Add(typeof(RoleShowController));
        list.Add(typeof(GateSlectController));
        list.Add(typeof(ChapterSelectController));
        list.Add(typeof(ChooseRoleController));
        list.Add(typeof(PropsController));
        list.Add(typeof(LuakyChanceController));
        list.Add(typeof(ActivityController));
        list.Add(typeof(ActivityCenterController));
        list.Add(typeof(RankListController));
        list.Add(typeof(RoleController));
        list.Add(typeof(CompoundController));
        list.Add(typeof(PetPreFightController));
        list.Add(typeof(PreFightController));
        list.Add(typeof(ShopMallController));
        list.Add(typeof(FriendsController));
        list.Add(typeof(EmailController));
        list.Add(typeof(UpgradeFurnitureController));
        list.Add(typeof(GetSingleRoleConroller));
        list.Add(typeof(ArmyInformationController));
        list.Add(typeof(ArenaController));
        list.Add(typeof(GoldBattleController));
        list.Add(typeof(BossApperaController));
        list.Add(typeof(RobPlayerController));
        list.Add(typeof(StarpveController));
        list.Add(typeof(FaceChangeController));
        list.Add(typeof(TaskAchievementController));
        list.Add(typeof(TenLuckyDrawController));
        list.Add(typeof(StaticModelController));
        list.Add(typeof(ChargeAndVIPController));
        list.Add(typeof(FirstChargeController));
        list.Add(typeof(SweepController));
        list.Add(typeof(ChatController));
        list.Add(typeof(GoodsDetailsController));
        list.Add(typeof(HelpBattleConroller));
        
        int i = 0;
        float total = list.Count + 1;
        foreach (System.Type t in list)
        {
            PrefabAttr pa = (PrefabAttr)System.Attribute.GetCustomAttribute(t, typeof(PrefabAttr));
            if (pa != null)
            {
                UIManager.instance.CachePanel(pa.Path);
                LoadingManager.instance.XMove((float)i / total);
                i++;
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// Loads every file in a folder under XmlUtils.BasePath as a permanent texture, keyed by path
    /// plus the file name without .png, and yields about sleepDone times. indicator is files per
    /// yield, at least 1. For example, 50 files with sleepDone 10 gives 5, so progress moves to
    /// 5/50, 10/50 and so on; 3 files with sleepDone 10 gives 0, raised to 1, so each file yields.
    /// </summary>
    IEnumerator LoadPngInPath(string path,int sleepDone)
    {
        string uri = XmlUtils.BasePath + path;
        System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(uri);
        System.IO.FileInfo[] fis = di.GetFiles();
        int itemCount = fis.Length;
        int indicator = itemCount / sleepDone;
        if (indicator <= 0)
        {
            indicator = 1;
        }
        int loadingCount = 0;
        foreach (System.IO.FileInfo fi in fis)
        {
            string fpath = path + fi.Name.Replace(".png", string.Empty);
            ResInstance.instance.permTextureDict.LoadTexture(fpath);
            loadingCount++;
            if (loadingCount % indicator == 0)
            {
                LoadingManager.instance.XMove((float)loadingCount / itemCount);
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// Reads a whole asset bundle file into memory, loads every asset and stores it in
    /// permTextureDict under path2 plus the asset name. An asset that is not a Texture2D is stored
    /// as null through the as cast. Unload(false) frees the bundle but keeps the loaded textures,
    /// and one frame is yielded at the end.
    /// </summary>
    IEnumerator LoadPngInAssetBundle(string path,string path2)
    {
        string uri = XmlUtils.BasePath + path;
        byte[] bytes = System.IO.File.ReadAllBytes(uri);
        AssetBundle ab = AssetBundle.CreateFromMemoryImmediate(bytes);
        Object[] obs= ab.LoadAllAssets();
        foreach (var item in obs)
        {
            string key = path2+item.name;
            ResInstance.instance.permTextureDict[key]=item as Texture2D;
        }
        ab.Unload(false);
        yield return null;
    }

    public void afterLoading(List<string> list)
    {
        LoadingManager.instance.EasyMove(0.8f);
        Log.i("ReadPersistent加载完毕，验证版本信息");
        llv.LoadFileFinish();
    }
    /// <summary>
    /// 完成一项加载并更新进度
    /// </summary>
    /// <param name="loaded">loaded数</param>
    /// <param name="total">总进度数</param>
    void loadOneFinish(ref int loaded, float total)
    {
        loaded ++;
        float percent = loaded / total;
        if (percent>0.99f)
        {
            percent = 0.99f;
        }
        LoadingManager.instance.EasyMove(percent);
    }
    
    /// <summary>
    /// Loads the config tables in a fixed order, one per frame, advancing progress after each. Some
    /// steps only read an XmlSysConfig property into a local and still count as one step. There are
    /// 21 steps against a total of 25, so the bar goes to 1/25 = 0.04 after the first and ends at
    /// 21/25 = 0.84; the 0.99 cap is not reached.
    /// </summary>
    public IEnumerator DoLoadXml(string loadkey,List<string> localVersion)
    {
        float total = (float)this.totalCount + 13.0F;
        int loaded = 0;

        XmlSysConfig.houseConfig = XmlSysConfig.GetXmlListByName<HouseConfig>();
        loadOneFinish(ref loaded, total);
        yield return new WaitForEndOfFrame();
        List<GateDefine> gdl = XmlSysConfig.GateDefine;
        loadOneFinish(ref loaded, total);
        yield return new WaitForEndOfFrame();
        XmlSysConfig.attackConstList = XmlSysConfig.GetXmlListByName<AttackConst>();

        loadOneFinish(ref loaded, total);
        yield return new WaitForEndOfFrame();

        XmlSysConfig.SkillList = XmlSysConfig.GetXmlListByName<SkillConst>();
        loadOneFinish(ref loaded, total);
        yield return new WaitForEndOfFrame();

        XmlSysConfig.InitSkillLevelList(XmlSysConfig.GetXmlListByName<SingleSkillLevel>());
        loadOneFinish(ref loaded, total);
        yield return new WaitForEndOfFrame();


        XmlSysConfig.InitFuncMallList(XmlSysConfig.GetXmlListByName<FuncMall>());
        loadOneFinish(ref loaded, total);
        yield return new WaitForEndOfFrame();

        // Every code and message pair from the exception table is registered with
        // ManagedException.
        List<ExceptionEntity> funcMallList = XmlSysConfig.GetXmlListByName<ExceptionEntity>();
        foreach (ExceptionEntity ee in funcMallList)
        {
            ConsoleApplication1.ManagedException.AddMoreException(ee.code, ee.info);
        }
        loadOneFinish(ref loaded, total);
        yield return new WaitForEndOfFrame();

        List<ItemBase> itemBaseList = XmlSysConfig.GetXmlListByName<ItemBase>();
        XmlSysConfig.itemList = itemBaseList;
        loadOneFinish(ref loaded, total);
        yield return new WaitForEndOfFrame();


        List<Combine> combineList = XmlSysConfig.GetXmlListByName<Combine>();
        XmlSysConfig.combineList = combineList;
        loadOneFinish(ref loaded, total);
        yield return new WaitForEndOfFrame();

        List<HouseItem> houseItem = XmlSysConfig.GetXmlListByName<HouseItem>();
        XmlSysConfig.houseItem = houseItem;
        loadOneFinish(ref loaded, total);
        yield return new WaitForEndOfFrame();

        List<RoleGarmentConf> roleGarment = XmlSysConfig.GetXmlListByName<RoleGarmentConf>();
        XmlSysConfig.roleGarment = roleGarment;
        loadOneFinish(ref loaded, total);
        yield return new WaitForEndOfFrame();
        List<FaceConst> faceConst = XmlSysConfig.GetXmlListByName<FaceConst>();
        XmlSysConfig.faceConst = faceConst;  
        loadOneFinish(ref loaded, total);
        yield return new WaitForEndOfFrame();
        
        List<GateStarAward> gateStarAward = XmlSysConfig.GetXmlListByName<GateStarAward>();
        XmlSysConfig.GateStarAward = gateStarAward;  
        loadOneFinish(ref loaded, total);
        yield return new WaitForEndOfFrame();

        List<HouseAddressConfig> houseAddressCf = XmlSysConfig.GetXmlListByName<HouseAddressConfig>();
        XmlSysConfig.houseAddressConfig = houseAddressCf;
        loadOneFinish(ref loaded, total);
        yield return new WaitForEndOfFrame();


        List<SuitConf> suitConfig = XmlSysConfig.GetXmlListByName<SuitConf>();
        XmlSysConfig.suitConfig = suitConfig;
        loadOneFinish(ref loaded, total);
        yield return new WaitForEndOfFrame();

        var l1 = XmlSysConfig.NcpRoleList;
        loadOneFinish(ref loaded, total);
        yield return new WaitForEndOfFrame();
        var l2 = XmlSysConfig.NpcRoleConfig;
        loadOneFinish(ref loaded, total);
        yield return new WaitForEndOfFrame();
        var l3 = XmlSysConfig.GuiderInfo;
        loadOneFinish(ref loaded, total);
        yield return new WaitForEndOfFrame();
        var l4 = XmlSysConfig.VipConst;
        loadOneFinish(ref loaded, total);
        yield return new WaitForEndOfFrame();
        var l5 = XmlSysConfig.HouseSet;
        loadOneFinish(ref loaded, total);
        yield return new WaitForEndOfFrame();

        
        var l6 = XmlSysConfig.RoleEquipList;
        loadOneFinish(ref loaded, total);
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Loads a versioned config file through DbUtil, logs its version and records it in
    /// localVersion, and returns its list.
    /// </summary>
    List<T> LoadXml<T>(List<string> localVersion,string key) where T : Complex
    {
        ConfigFile<T> list = DbUtil.LoadConfigFile<T>(key);
        Log.i("Local key " + key + ":" + (list == null ? null : list.version));
        localVersion.Add(list.version);
        return list.list;
    }
}
