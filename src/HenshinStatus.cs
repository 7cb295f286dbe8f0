/// <summary>
/// The state of the shape-shift tab (HenshinShow.status). Nothing reads or sets it, so its members
/// are not known.
/// </summary>
public enum HenshinStatus
{
}
