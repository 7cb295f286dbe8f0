/// <summary>
/// How a screen opens: normal replaces the current screen, window opens over it. normal is the
/// default (0), which a controller built without a type keeps.
/// </summary>
public enum MoudleType
{
    normal,
    window
}
