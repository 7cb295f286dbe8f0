/// <summary>
/// Lazily created singleton that wraps AccountBaseModel storage. isExitModel returns the stored
/// account unless Clear has set isLogout, and save clears the keys and then rewrites them.
/// getFastModel builds a fastLogin model from the device id and never stores it.
/// </summary>
public class AccountManager
{
    public bool isLogout;
    private static AccountManager _instance = null;

    public AccountManager()
        : base()
    {
    }

    public AccountBaseModel isExitModel()
    {
        // Once Clear has run, this instance reports no stored account from then on, because
        // nothing here resets isLogout.
        if (this.isLogout)
        {
            return null;
        }
        {
            if (AccountBaseModel.isExit())
            {
                return AccountBaseModel.load();
            }
        }
        return null;
    }

    public void save(AccountBaseModel model)
    {
        UnityEngine.Debug.Log("-------save");
        // Clearing first also blanks AccountMethod, which AccountBaseModel.save does not write.
        AccountBaseModel.Clear();
        AccountBaseModel.save(model);
    }

    public AccountBaseModel getFastModel()
    {
        AccountBaseModel base_0 = new AccountBaseModel();
        base_0.name = Global.DeviceId;
        base_0.password = string.Empty;
        base_0.method = AccountLoginType.fastLogin.ToString();
        UnityEngine.Debug.Log("----------Global.DeviceId--" + Global.DeviceId);
        return base_0;
    }

    public void Clear()
    {
        this.isLogout = true;
        UserInstance.UserData = null;
        AccountBaseModel.Clear();
    }

    public static AccountManager instance
    {
        get
        {
            if (AccountManager._instance == null)
            {
                AccountManager._instance = new AccountManager();
            }
            return AccountManager._instance;
        }
    }
}
