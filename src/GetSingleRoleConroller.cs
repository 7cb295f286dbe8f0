/*
 * Holds role, pet, garment, callback and type data for the paired GetSingleRoleView; isEnable
 * starts as true.
 */
using System;

[PrefabAttr( "GetSingleRole/Prefab_GetSingleRole" )]
public class GetSingleRoleConroller : EasyBaseController<GetSingleRoleView>
{
    public int RoleId;
    public PetAward petAward;

    public int petId;

    public Action callBack;

    public GetSingleType type;

    public RoleGarmentConf roleConf;

    public bool isEnable = true;


}
