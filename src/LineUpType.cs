/// <summary>
/// Which lineup LineUpView edits: the attacking one (the default, also set before a gate battle)
/// or the defending one.
/// </summary>
public enum LineUpType
{
    ATTACK,
    DEFENT
}
