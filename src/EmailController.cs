/*
 * Controller bound to the Email prefab for EmailView; both overrides only forward to the base
 * class, and clickType holds a view click mode.
 */
using UnityEngine;
[PrefabAttr("Email/Prefab_Email")]
public class EmailController : EasyBaseController<EmailView>
{

	public EmailView.ClickType clickType;      // 领取邮件里信息的金币物品
	  
    //获取和设置主Model的数据   ----------  主model
    public override void DoinitBack(BaseModel model)
    {
        base.DoinitBack(model);
    }


    //获取和设置Model数据子Model的数据   ------推荐格式
    public override void DoShow(BaseController subMoudle, object obj)
    {
        base.DoShow(subMoudle, obj);
    }
}
