/// <summary>
/// Keeps a single name and password login in Unity PlayerPrefs under the keys AccountName and
/// AccountPassword. load rebuilds a model from those keys and always tags it as fullLogin. save
/// writes only the name and password, isExit reports whether a stored name is non-empty, and Clear
/// blanks the keys. The method and imei fields are never stored by this class.
/// </summary>
public class AccountBaseModel
{
    public string name;
    public string password;
    public string method;
    public string imei;
    public string token;

    public AccountBaseModel()
        : base()
    {
        this.name = string.Empty;
        this.password = string.Empty;
        this.method = string.Empty;
        this.imei = string.Empty;
        this.token = string.Empty;
    }

    public static AccountBaseModel load()
    {
        return new AccountBaseModel () {
            name = UnityEngine.PlayerPrefs.GetString("AccountName"),  password = UnityEngine.PlayerPrefs.GetString("AccountPassword") , method = AccountLoginType.fullLogin.ToString()}
        ;
    }

    public static void save(AccountBaseModel model)
    {
        UnityEngine.Debug.Log("-------save--" + model.name);
        UnityEngine.PlayerPrefs.SetString("AccountName", model.name);
        UnityEngine.PlayerPrefs.SetString("AccountPassword", model.password);
    }

    public static bool isExit()
    {
        AccountBaseModel model = AccountBaseModel.load();
        UnityEngine.Debug.Log(model.name);
        {
            // PlayerPrefs.GetString returns an empty string for a missing key, so an account that
            // was never saved gives false.
            if (model.name.Length > 0)
            {
                return true;
            }
        }
        return false;
    }

    public static void Clear()
    {
        UnityEngine.PlayerPrefs.SetString("AccountName", string.Empty);
        UnityEngine.PlayerPrefs.SetString("AccountPassword", string.Empty);
        UnityEngine.PlayerPrefs.SetString("AccountMethod", string.Empty);
    }
}
