/*
 * Holds the slot-to-pet mapping for the pre-fight 3D scene and keeps dictPetRoleManager in step
 * with the view's petJoinList. SetInstance must run before other classes read Instance. Slot
 * models are found as children named "M"+modelId under posTransform[index], with modelId looked up
 * in XmlSysConfig.PetConfig. The effect anchors, element sprites and growth labels are all indexed
 * by the same slot number as the mapping.
 */
using System.Collections.Generic;
using UnityEngine;

public class PetPreFight3D : MonoBehaviour
{
    public static PetPreFight3D Instance;

    public Camera camera;
    public Camera mainCamera;
    public Camera bgCamera;
    public GameObject parent;
    public Dictionary<int, int> dictPetRoleManager = new Dictionary<int, int>();      //存储宠物实例对应 位置

    public List<Transform> posTransform;
    public List<Transform> addEffect;           
    public List<Transform> elementEffect;         
    public List<GameObject> goChoiceEffect;
    private void Start()
    {
        bgCamera.fieldOfView = 10;
        GameTool.SetCarmera(mainCamera, 1f, 960f, 540f);
    }

    public void SetInstance()
    {
        Instance = this;
    }
    //传教宠物角色管理器
    public void InitPetRoleManager()
    {
        List<int> listPet = PetPreFightView.Instance.petJoinList;
        for (int i = 0; i < listPet.Count; i++)
        {
            // Adds or overwrites each slot from the list. Keys beyond the list's length are left
            // as they were.
            if (!dictPetRoleManager.ContainsKey(i))
            {
                dictPetRoleManager.Add(i, listPet[i]);
            }
            else
            {
                dictPetRoleManager[i] = listPet[i];
            }
        }
    }

    //宠物实例 范围角色所在的位置
    public void ChangePetRoleJoinPos(int index, int petRoleId)
    {
        int lastPetRoleId = 0;
        // A slot missing from the dictionary is left unchanged, in both the dictionary and the
        // list.
        if (dictPetRoleManager.ContainsKey(index))
        {
            lastPetRoleId = dictPetRoleManager[index];
            PetConfig petConfig = XmlSysConfig.PetConfig.Find(a => a.id == lastPetRoleId);
            // A pet with no config falls back to modelId 0, so the search becomes "M0".
            int modelId = petConfig == null ? 0 : petConfig.modelId;
            Transform trans = posTransform[index].FindChild("M" + modelId);
            if (trans != null)
            {
                Destroy(trans.gameObject);
                trans = null;
            }
            dictPetRoleManager[index] = petRoleId;
            PetPreFightView.Instance.petJoinList[index] = petRoleId;
        }
    }

    //上阵动效
    public void AddRoleEffect(int index)
    {
        GameObject obj = UIManager.instance.Load("GamePrefab/UIFxs/zhaohuanshouzhandoushangshengguang");
        if (obj != null)
        {
            GameObject goEffect = Instantiate(obj, addEffect[index].localPosition, Quaternion.identity) as GameObject;
            goEffect.transform.parent = addEffect[index];
            goEffect.transform.localPosition = Vector3.zero;
            goEffect.transform.localScale = Vector3.one;
            // The effect is destroyed after two seconds.
            Destroy(goEffect, 2);
        }
    }

    //生成属性特效  
    public void AddElementEffect(int index, int element, string name, int growth)
    {
        string effectName = string.Empty;
        // Element values 1 to 4 each choose their own base effect prefab.
        switch (element)
        {
            case 1:
                effectName = "lingcongdizuo(di)";
                break;
            case 2:
                effectName = "lingcongdizuo(shui)";
                break;
            case 3:
                effectName = "lingcongdizuo(huo)";
                break;
            case 4:
                effectName = "lingcongdizuo(feng)";
                break;
        }
        // Clears the slot's earlier effects first, so each slot holds at most one element effect.
        DelectElementEffect(index);
        GameObject obj = UIManager.instance.Load("GamePrefab/UIFxs/" + effectName);
        if (obj != null)
        {
            GameObject goEffect = Instantiate(obj, elementEffect[index].localPosition, Quaternion.identity) as GameObject;
            goEffect.transform.parent = elementEffect[index];
            goEffect.transform.localPosition = Vector3.zero;
            goEffect.transform.localScale = new Vector3(10,10,10);
        }
        AddGrowthAndElementType(index, element, name, growth);
    }

    //删除属性特效
    public void DelectElementEffect(int index)
    {
        // Hides the slot's element sprite and deletes everything under its effect anchor.
        elementList[index].gameObject.SetActive(false);
        GameTool.DeleteChildFromParent(elementEffect[index].gameObject);
    }
    public List<UISprite> elementList;
    public List<UILabel> growthLabelList;
    private void AddGrowthAndElementType(int index, int element, string name, int growth)
    {
        elementList[index].spriteName = "element_" + element;
        growthLabelList[index].text = name + " " + growth;
        elementList[index].gameObject.SetActive(true);
    }

    /// <summary>
    /// Gives the slot's model transform and pet id. Both come back as null and 0 when the slot is
    /// absent.
    /// </summary>
    public Transform GetTransfromByIndex(int index, out int petRoleId)
    {
        Transform trans = null;
        int petId = 0;
        if (dictPetRoleManager.ContainsKey(index))
        {
            petId = dictPetRoleManager[index];
            PetConfig petConfig = XmlSysConfig.PetConfig.Find(a => a.id == petId);
            int modelId = petConfig == null ? 0 : petConfig.modelId;
            trans = posTransform[index].FindChild("M" + modelId);
        }
        petRoleId = petId;
        return trans;
    }

    public void UpdateJoinTeamState()
    {
        List<int> petId = PetPreFightView.Instance.petJoinList;
        for (int i = 0; i < petId.Count; i++)
        {
            bool havePet = petId[i] == 0 ? true : false;
        }
    }

    // 调动角色位置
    public Transform roleRelateTrans;

    /// <summary>
    /// Swaps two slots. Both are read before either is written, and the indexer assignment adds
    /// keys that are missing. For example, slot 0 holds pet 101 and slot 2 has no model: slot 2
    /// gets 101 and its model, and slot 0 loses its element effect.
    /// </summary>
    public void DoMoveRoleData(int selectIndex, int colIndex)
    {
        int selectPetRoleId;
        int colPetRoleId;
        Transform selectTrans = GetTransfromByIndex(selectIndex,out selectPetRoleId);
        Transform colTrans = GetTransfromByIndex(colIndex,out colPetRoleId);
        dictPetRoleManager[selectIndex] = colPetRoleId; PetPreFightView.Instance.petJoinList[selectIndex] = colPetRoleId;
        dictPetRoleManager[colIndex] = selectPetRoleId; PetPreFightView.Instance.petJoinList[colIndex] = selectPetRoleId;
        if (selectTrans != null)
        {
            PetRoleData petRole = new PetRoleData(selectPetRoleId);
            PetPreFightView.Instance.ModofyRoleProperty(colIndex, selectTrans.gameObject, petRole.petScale);
            Instance.AddElementEffect(colIndex, petRole.element, petRole.name, petRole.growth);
            // The selection effect follows the pet that was moved.
            PetPreFightView.Instance.SetSelectEffect(selectPetRoleId);
        }
        else
        {
            Instance.DelectElementEffect(colIndex);
        }
        if (colTrans != null)
        {
            PetRoleData petRole = new PetRoleData(colPetRoleId);
            PetPreFightView.Instance.ModofyRoleProperty(selectIndex, colTrans.gameObject, petRole.petScale);
            Instance.AddElementEffect(selectIndex, petRole.element, petRole.name, petRole.growth);
        }
        else
        {
            Instance.DelectElementEffect(selectIndex);
        }
        UpdateJoinTeamState();
    }
}
