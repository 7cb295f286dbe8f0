/*
 * Carries the pet to show and the panel, source or details, that SinglePetInfoView opens with.
 */
using UnityEngine;

/// <summary>
/// 单个宠物的详细信息界面
/// </summary>
[PrefabAttr("SinglePetInfo/Prefab_SinglePetInfo")]
public class SinglePetInfoController : EasyBaseController<SinglePetInfoView>
{
    public PetRoleData petRoleData = null;
    public SinglePetInfoView.PetInfoType gotoPanelType = SinglePetInfoView.PetInfoType.Details;
}
