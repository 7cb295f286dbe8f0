/// <summary>
/// A controller whose view is loaded from a prefab; UIManager waits on it before hiding the
/// screen below.
/// </summary>
public interface IEasyBaseController
{
    bool CheckLoadViewFinish();
}
