/// <summary>
/// Register prefab controller holding a method string, binder flag, trial name and trial password.
/// </summary>
[PrefabAttr("Register/Prefab_register"), NoStaticTop]
public class RegisterController : EasyBaseController<RegisterView>
{
	public string method;

	public bool isBinder;

	public string tryerName = string.Empty;

	public string tryerPassword = string.Empty;
}
