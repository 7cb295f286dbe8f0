/*
 * Holds what each instantiated tab receives: the shared role list and its owning view.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoleTab : MonoBehaviour
{
    public Transform tdShowPos;

    public RoleModelShow roleModel;

    public RoleConfig playConfig;

    public List<TempRole> roleList;

    //正在显示的角色信息。
    public RoleShowView roleShow;
}
