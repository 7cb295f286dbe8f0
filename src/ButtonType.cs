/// <summary>
/// Which buttons a MessageBox shows. OK is the default of MessageBox.Show.
/// </summary>
public enum ButtonType
{
    OK,
    Close,
    OKCancel,
    OKClose,
    OkCancelClose,
}
