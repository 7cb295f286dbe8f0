/*
 * Controller for the prefab named in its attribute; isUseCards makes its view show the current
 * house with a go-to button instead of the next house's upgrade.
 */
using UnityEngine;

[PrefabAttr("DollHouse/Prefab_BuyDollHouse")]
public class BuyDollHouseController : EasyBaseController<BuyDollHouseView>
{
  public  GameObject buyDollHouse;

    public BuyDollHouseView Instance;

    public bool isUseCards;

    public override void DoBackHome()
    {
        base.DoBackHome();
    }

    public override void DoinitBack(BaseModel model)
    {
        
    }
    public override void DoMoveBack(object obj)
    {
        base.DoMoveBack(obj);
    }

}
