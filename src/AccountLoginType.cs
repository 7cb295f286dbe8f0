/// <summary>
/// The account server's methods; each name is sent as the "method" field of account.do.
/// </summary>
public enum AccountLoginType
{
    fullLogin,
    fastLogin,
    register,
    guestRegister,
    bindAccount,
    ljLogin
}
