/// <summary>
/// Settings for one function button: the level at which it shows, whether it is shown, and its icon
/// name.
/// </summary>
public class FunctionBtn
{
    public int showLevel;
    public bool isShow;
    public string iconName;
}
