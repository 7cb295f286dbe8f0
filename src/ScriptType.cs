/// <summary>
/// Which kind of scripted battle step a Script is; each Script subclass sets its own in its
/// constructor.
/// </summary>
public enum ScriptType
{
    attack,
    buff,
    clear,
    skill,
    Stat,
    togetherAttack
}
