/// <summary>
/// A tab of the role screen (RoleShowView): the screen hands each tab its model display once, then
/// shows a role on the current tab with Init.
/// </summary>
public interface IRoleTab
{
    /// <summary>
    /// Shows the role. With flag true a tab may skip the work when it already shows this role.
    /// </summary>
    void Init(RoleConfig roleConfig, bool isHave, bool flag = true);

    void SetRoleModelShow(RoleModelShow model);
}
