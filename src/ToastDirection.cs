/// <summary>
/// Where a toast appears: at the top or at the bottom of the screen (ToastController.Show). The
/// down toast moves down as it appears, the other one up (ToastView.getMoveDistant).
/// </summary>
public enum ToastDirection
{
    up,
    down,
}
