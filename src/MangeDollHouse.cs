/*
 * Builds the dollhouse scene for the current static addressId: instantiates the matching house
 * prefab, applies per-room wall and floor textures from RoomWallAFloorTex, and hides the floor's
 * middle objects in favour of sweep objects. The renderers gathered afterwards are dimmed or lit
 * together by SetWallOrFloorLight. Awake also reads the collcards asset bundle from disk into a
 * name-keyed texture cache that GetCollTex serves. AddDollHouseByIndex needs dollHouseList filled
 * and a RoomWallAFloorTex entry for each listed houseId before it runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

public class MangeDollHouse : MonoBehaviour
{
    public static MangeDollHouse Instance;
    public GameObject MainCamera;
    public GameObject SecondCamera;
    public Transform parent;
    public int houseId;
    public DollHouseFloor floor;
    public MainGameController mainControl;
    public UIMainGameView mainInstance;
    /// <summary>
    /// Chooses the prefab suffix, how many rooms' walls are grouped, the spawn position, and
    /// whether light toggling applies, which is skipped at 1.
    /// </summary>
    public static int addressId;
    public List<DollHouse> dollHouseList;
    public int loliCnt;
    public int otherCnt;
    /// <summary>
    /// Index 0 is the wall material and index 1 the floor material.
    /// </summary>
    public List<Material> wallAfloorList;
    public GameObject sceneObject;
    public Renderer[] sceneRenderList;
    public Renderer[] floorRenderList;
    public static string path = "DollHouse/Materials/Comm/";
    public static string texturePath = "Res/DollHouse/Texture/Common/";
    /// <summary>
    /// For each houseId, [0] is the wall config id and [1] the floor config id.
    /// </summary>
    public Dictionary<int, List<int>> RoomWallAFloorTex = new Dictionary<int, List<int>>();
    public GameObject dollhouseParent;
    public Camera cameraLj;
    /// <summary>
    /// Lighting divides each colour by this and dimming multiplies by it, so a 0.48 grey becomes
    /// 1.0 when lit or about 0.23 when dimmed.
    /// </summary>
    public float colorF = 0.48f;
    public bool isEditorWall = true;

    //线下缓存 collcards

    public Dictionary<string, Texture2D> cacheCollText = new Dictionary<string, Texture2D>();

	void Awake ()
	{
		Instance = this;
        cacheCollText.Clear();
        LoadCacheCollCards();
	}
	// Use this for initialization
	void Start ()
	{
		
	}

    /// <summary>
    /// 获取场景中的物体
    /// </summary>
    public void GetSceneAllMaterial()
    {
        // Each array is filled only when null or empty, so later calls keep the renderers found
        // the first time.
        if (sceneRenderList == null || sceneRenderList.Length == 0)
        {
            sceneRenderList = sceneObject.GetComponentsInChildren<Renderer>();
        }
        if (floorRenderList == null || floorRenderList.Length == 0)
        {
            floorRenderList = floor.GetComponentsInChildren<Renderer>();
        }
    }

    /// <summary>
    /// Lights or dims every cached renderer's colour and records the state. Two calls with the same
    /// flag apply the factor twice. The arrays must be filled first, as GetSceneAllMaterial does.
    /// </summary>
    public void SetWallOrFloorLight(bool isLight)
    {
		if (addressId == 1) {
			return;
		}
        SetMaterialColorByOffset(sceneRenderList, isLight);
        SetMaterialColorByOffset(floorRenderList, isLight);
        isEditorWall = isLight;
    }
    private void SetMaterialColorByOffset(Renderer[] list, bool isLight)
    {
        foreach (Renderer render in list)
        {
            if (render == null)
                continue;
            foreach (Material material in render.materials)
            {
                if (material == null)
                    continue;
                // Alpha is forced to 1, since dividing by colorF could push it above 1 and
                // multiplying would fade it.
                Color materDefaultColor = isLight ? material.color / colorF : material.color * colorF;
                materDefaultColor.a = 1;
                material.color = materDefaultColor;
            }

        }
    }
	public void AddDollHouseByIndex(float waitTime = 3.5f)
	{
		parent = MainDollHouseView.Instance.dollHouseInfo.transform;
		var res = GameTool.LoadPrefabByPath ("DollHouse/Dollhouse"+addressId);
         var dollhouseObj = GameObject.Instantiate(res);
        dollhouseObj.transform.parent = parent;
        // Textures are applied before positioning and registration; the wall and floor loads
        // finish later in callbacks.
        SetWallTexture(dollhouseObj);
        Vector3 posS = new Vector3(0.004429199f,1.67f,-0.007297119f);
        if(addressId >1)
            posS = Vector3.zero;
        dollhouseObj.transform.position = posS;

        floor = dollhouseObj.GetComponent<DollHouseFloor>();
		MainDollHouseView.Instance.dollHouseInfo.floors.Add(floor);
		MainDollHouseView.Instance.dollHouseInfo.houseList.Add(dollhouseObj);
        DollHouseInfo dollHouse = parent.GetComponent<DollHouseInfo>();
        floor.dollHouseInfo = dollHouse;
        // Only the first dollHouseList entry sets the floor's and this manager's houseId and
        // ground index, so the list must not be empty.
        floor.houseId = dollHouseList[0].houseId;
        houseId = dollHouseList[0].houseId;
        floor.groundIndex = (int)dollHouseList[0].addressId;
        MainDollHouseView.Instance.curFloor = floor;
		MainDollHouseView.Instance.dollHouseInfo.Init(dollHouseList, () => { }, false);
        // Runs after floor is assigned, because the floor renderers are gathered from it.
        GetSceneAllMaterial(); 
    }

    void SetWallTexture(GameObject house)
	{
        DollHouseFloor mfloor = house.GetComponent<DollHouseFloor>();
        SetAllWallAFloors(mfloor);
		SetMiddleObjetVisibleState (false, mfloor);
	}
    /// <summary>
    /// Hidden middle objects and sweep objects are always toggled opposite each other.
    /// </summary>
    public void SetMiddleObjetVisibleState(bool state, DollHouseFloor floor)
    {
        for (int i = 0; i < floor.hideObject.Count; i++)
        {
            floor.hideObject[i].SetActive(state);
        }
        SweepManager.Ins.SetSweepObjListVisible(!state);
    }
    public void SetAllWallAFloors(DollHouseFloor dollHouseFloor)
    {

        List<List<GameObject>> gridRoomsWall = new List<List<GameObject>>();
        gridRoomsWall.Add(dollHouseFloor.Room1WallList);
        // Rooms whose walls are retextured: one for address 1, three above 1, and four at exactly
        // 3.
        if (addressId > 1)
        {
            gridRoomsWall.Add(dollHouseFloor.Room2WallList);
            gridRoomsWall.Add(dollHouseFloor.Room3WallList);
            if (addressId == 3)
                gridRoomsWall.Add(dollHouseFloor.Room4WallList);
        }
        foreach (var item in Instance.dollHouseList)
        {

            int curHouseId = item.houseId;
            // houseId is 1-based, so houseId 3 reads gridRoomsWall[2] and RoomFloorsList[2]; a
            // houseId missing from RoomWallAFloorTex throws.
            int wallId = RoomWallAFloorTex[curHouseId][0];
            int floorId = RoomWallAFloorTex[curHouseId][1];
            SetSingleRoomWallTexture(gridRoomsWall, item.houseId, wallId);
            SetSingleRoomFloorTexture(dollHouseFloor.RoomFloorsList[curHouseId - 1], floorId);
        }
    }
    public static void SetSingleRoomWallTexture(List<List<GameObject>> list, int roomId, int id)
    {
        var confitem = XmlSysConfig.houseItem.Find(a => a.id == id);
        if (confitem != null)
        {
            Renderer tmpRenderer;
            // The texture arrives in a callback, so the walls change only once loading completes;
            // an unknown config id leaves them unchanged.
            DbUtil.LoadResourceTexture(texturePath + confitem.texture, t =>
            {
                foreach (var go in list[roomId - 1])
                {
                    tmpRenderer = go.transform.GetComponent<Renderer>();
                    tmpRenderer.material = Instance.wallAfloorList[0];
                    t.wrapMode = TextureWrapMode.Repeat;
                    tmpRenderer.material.mainTexture = t;
                }
            });
        }
    }
    public static void SetSingleRoomFloorTexture(GameObject go, int id)
	{
		var confitem = XmlSysConfig.houseItem.Find(a => a.id == id);
		if (confitem != null)
		{
            Texture t = GameTool.LoadTexture(path + confitem.texture);
            Renderer tmpRenderer;
            DbUtil.LoadResourceTexture(texturePath + confitem.texture, (Texture2D tex) =>
            {
                tmpRenderer = go.transform.GetComponent<Renderer>();
                tmpRenderer.material = Instance.wallAfloorList[1];
                tex.wrapMode = TextureWrapMode.Repeat;
                tmpRenderer.material.mainTexture = tex;
            });
		}
	}

    public void SetObjectTexture(GameObject go, Texture texture, Material material)
    {
        Renderer tmpRenderer = go.transform.GetComponent<Renderer>();
        tmpRenderer.material = material;
        tmpRenderer.material.mainTexture = texture;
    }

	IEnumerator DealyUnloadUnusedAssets()
	{
		Resources.UnloadUnusedAssets();
		yield return null;
	}

    /// <summary>
    /// 加载线下缓存 collcards
    /// </summary>
    void LoadCacheCollCards()
    {
        // The bundle file is read synchronously, and a missing file makes ReadAllBytes throw
        // inside Awake.
        var fileName = XmlUtils.BasePath + "Res/AssetBundles/Icons/collcards";
        var fileData = File.ReadAllBytes(fileName);
        var assetBundle = AssetBundle.CreateFromMemoryImmediate(fileData);
        var mObjects = assetBundle.LoadAllAssets();
        foreach (var m in mObjects)
        {
            // Entries are keyed by asset name, so two assets with the same name make Add throw;
            // assets that are not textures are stored as null.
            cacheCollText.Add(m.name, m as Texture2D);
        }

        // Unload(false) frees the bundle but keeps the loaded textures that the cache still holds.
        assetBundle.Unload(false);
    }

	public Texture2D GetCollTex(string name)
	{
		if(cacheCollText.ContainsKey(name))
		{
			return cacheCollText[name];
		}
		return null;
	}
}
