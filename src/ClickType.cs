/// <summary>
/// The MessageBox button the player pressed, passed to the box's callback.
/// </summary>
public enum ClickType
{
    OK,
    Cancel,
    Close,
}
