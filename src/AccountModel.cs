/*
 * Keeps the user's login details both as one serializable object and as up to six numbered slots
 * in Unity PlayerPrefs. Read and Write move the fields through a message in a fixed order. save
 * caches a new model and writes it into a slot, reusing the slot that already holds the same
 * accountId or else moving on to the slot after the last one used. load rebuilds a model from the
 * slot named by the last-login index, but takes accountId and token from LoginHelper. getModel
 * returns the cached model if there is one and otherwise calls load.
 */
using ConsoleApplication1;
using System.Collections.Generic;
using UnityEngine;

public class AccountModel : Complex
{
    public bool isAutoLogin;
    public string serverId;
    public long accountId;
    public string token;
    public string username;
    public string ip;
    public int port;
    public string password;
    /// <summary>
    /// Cached instance set by save and cleared by Clear; getModel returns it when it is not null.
    /// </summary>
    private static AccountModel model;
    private static bool ischange;
    private const int MAX_SAVE_COUNT = 6;
    private const string ACCOUNT_FLAG = "wds_account_";
    /// <summary>
    /// 最后一次登录档号
    /// </summary>
    private const string login_Record = "wds_account_last_login";
    private const string select_serv = "wds_last_service";
    private const string service_tag = "wds_service_";
    private const string game_version = "wds_version_";
    private const string file_lenth = "wds_file_length_";

    /// <summary>
    /// Read-only access to the PlayerPrefs key names.
    /// </summary>
    static public string LAST_LOGIN { get { return login_Record; } }
    static public string LAST_SERVICE { get { return select_serv; } }
    static public string SERVICE_TAG { get { return service_tag; } }
    static public string GAME_VERSION { get { return game_version; } }
    static public string FILE_LENGTH { get { return file_lenth; } }

    public AccountModel()
        : base()
    {
    }

    /// <summary>
    /// Reads the fields in the same order Write sends them, so changing the order in one method
    /// means changing it in the other too.
    /// </summary>
    public override void Read(ReceiveMsg rm)
    {
        this.isAutoLogin = rm.ReceiveBool();
        this.serverId = rm.ReceiveString();
        this.accountId = rm.ReceiveLong();
        this.token = rm.ReceiveString();
        this.username = rm.ReceiveString();
        this.ip = rm.ReceiveString();
        this.port = rm.ReceiveInt();
        this.password = rm.ReceiveString();
    }

    public override void Write(Message msg)
    {
        msg.Send(this.isAutoLogin);
        msg.Send(this.serverId);
        msg.Send(this.accountId);
        msg.Send(this.token);
        msg.Send(this.username);
        msg.Send(this.ip);
        msg.Send(this.port);
        msg.Send(this.password);
    }

    public static void save(string serverId, long accountId, 
		string token, string username, string password, 
		bool isAutoLogin, int port, string ip)
    {
        Log.i("--------save--" + isAutoLogin);
        model = new AccountModel();
        model.accountId = accountId;
        model.serverId = serverId;
        model.token = token;
        model.username = username;
        model.password = password;
        model.isAutoLogin = isAutoLogin;
        model.ip = ip;
        model.port = port;

        // The cached model is set before the slot write, so getModel returns the new values even
        // if the PlayerPrefs write fails.
        CheckUerHasAccount(serverId, accountId, token, username, password, isAutoLogin, port, ip);
    }

    private static void CheckTryPlayer(string name, string key)
    {
        // For names starting with "游客", the slot key is stored under the fixed "游客" key.
        if (name.StartsWith("游客"))
        {
            PlayerPrefs.SetString("游客", key);
        }
    }
    /// <summary>
    /// 记录最近登录账号
    /// </summary>
    public static string LastLoginKey()
    {
        // If LAST_LOGIN is unset, Unity's GetInt returns 0, so the key becomes "wds_account_0".
        int index = PlayerPrefs.GetInt(LAST_LOGIN);
        string key = ACCOUNT_FLAG + index;
        return key;
    }

    private static void CheckUerHasAccount(string serverId, long accountId, string token, 
        string username, string password, 
        bool isAutoLogin, int port, string ip)
    {
        int index = 0;
        bool hasUser = false;

        for (int i = 0; i < MAX_SAVE_COUNT; ++i)
        {
            string key = ACCOUNT_FLAG + i;
            if (PlayerPrefs.HasKey(key))
            {
                string _accountId = PlayerPrefs.GetString(key + "accountId");
                if (_accountId == accountId.ToString())
                {
                    hasUser = true;
                    // When the account is already stored, only its token, username and password
                    // are updated. Its server, ip, port and auto-login flag keep their old values.
                    PlayerPrefs.SetString(key + "token", token);
                    PlayerPrefs.SetString(key + "username", username);
                    PlayerPrefs.SetString(key + "password", password);
                    index = i;
                    break;
                }
            }
        }

        if (!hasUser)
        {
            // A new account goes in the slot after the last one used, wrapping around. For
            // example, LAST_LOGIN 5 gives 6 % 6 = 0, so slot 0 is overwritten. With no LAST_LOGIN,
            // index stays 0.
            if (PlayerPrefs.HasKey(LAST_LOGIN))
            {
                int curIndex = PlayerPrefs.GetInt(LAST_LOGIN);
                ++curIndex;
                index = curIndex % MAX_SAVE_COUNT;
            }

            string key = ACCOUNT_FLAG + index;

            // Sets the bare slot key that marks the slot as used for the HasKey checks.
            PlayerPrefs.SetFloat(ACCOUNT_FLAG + index, accountId);
            
            PlayerPrefs.SetString(key + "serverId", serverId);
            PlayerPrefs.SetString(key + "accountId", accountId.ToString());
            PlayerPrefs.SetString(key + "token", token);
            PlayerPrefs.SetString(key + "username", username);
            PlayerPrefs.SetString(key + "password", password);
            PlayerPrefs.SetInt(key + "isAutoLogin", (isAutoLogin ? 1 : 0));
            PlayerPrefs.SetString(key + "ip", ip);
            PlayerPrefs.SetInt(key + "port", port);

            CheckTryPlayer(username, key);
        }
        // Runs for both paths, so LastLoginKey then points at the slot just written or updated.
        PlayerPrefs.SetInt(LAST_LOGIN, index); // 最近一次登录的账号
    }

    public static AccountModel load()
    {
        AccountModel model = new AccountModel();

        string lastKey = LastLoginKey();
        // Rebuilds the view's list of used slots as a side effect of loading.
        GetLoginList();
        // accountId and token come from LoginHelper, not from the slot. The other fields come from
        // the slot.
        model.accountId = LoginHelper.accountId;
        model.serverId = PlayerPrefs.GetString(lastKey + "serverId"); ;
        model.token = LoginHelper.token;
        model.username = PlayerPrefs.GetString(lastKey + "username");
        model.password = PlayerPrefs.GetString(lastKey + "password");
        model.isAutoLogin = PlayerPrefs.GetInt(lastKey + "isAutoLogin") == 1 ? true : false;
        model.ip = PlayerPrefs.GetString(lastKey + "ip");
        model.port = PlayerPrefs.GetInt(lastKey + "port");

        Log.i("--------load--" + model.isAutoLogin);
        return model;
    }
    private static void GetLoginList()
    {
        // Replaces the list each time, so it holds only the slot keys that exist now, in slot
        // order 0 to 5.
        LoadingButtonView.Instance.loginList = new List<string>();
        for (int i = 0; i < MAX_SAVE_COUNT; ++i)
        {
            string key = ACCOUNT_FLAG + i;
            if (PlayerPrefs.HasKey(key))
            {
                LoadingButtonView.Instance.loginList.Add(key);
            }
        }
    }
    public static void DoLog()
    {
        AccountModel model = AccountModel.load();
        Log.i("AccountModel accountId--" + model.accountId);
        Log.i("AccountModel serverId--" + model.serverId);
        // Logs only whether a token exists, never its value.
        Log.i("AccountModel token--" + (string.IsNullOrEmpty(model.token) ? string.Empty : "***"));
        Log.i("AccountModel username--" + model.username);
        Log.i("AccountModel isAutoLogin--" + model.isAutoLogin);
    }

    public static void Clear()
    {
        // Resets unprefixed keys, not the numbered slot keys. Dropping the cache makes the next
        // getModel call load again from the last-login slot.
        PlayerPrefs.SetString("serverId", string.Empty);
        PlayerPrefs.SetFloat("accountId", 0);
        PlayerPrefs.SetString("token", string.Empty);
        PlayerPrefs.SetString("username", string.Empty);
        PlayerPrefs.SetInt("isAutoLogin", 0);
        AccountModel.model = null;
    }

    public static AccountModel getModel()
    {
        if (AccountModel.model == null)
        {
            return AccountModel.load();
        }
        // Even with a cached model, this still refreshes the view's login list, the same as load
        // does.
        GetLoginList();
        Log.i("--------load--" + model.isAutoLogin);

        return AccountModel.model;
    }
    public static AccountModel getModelForThread()
    {
        return getModel();
    }
}
