/*
 * Holds grid cell records for a doll house: floor cells carry a fitment, carpets and a mirrored
 * column, and wall cells carry an index. When the controller is shown again from a sub module, it
 * hides the static module and sets isBack before calling the view.
 */
using System.Collections.Generic;
using UnityEngine;

public class DollSubGrid
{
	public int fitemtValue;
	public FitmentItem fi;
	public int x;
	public int y;
    public static int width = 28;
	public List<CarpetItem> cFi;
	public DollSubGrid(){
	}
	public DollSubGrid(int x,int y, int widthCnt)
	{
		// The column is mirrored. With widthCnt 28, x 1 is stored as 28 and x 28 is stored as 1.
		x=widthCnt-x+1;
		this.x = x;
		this.y = y;
	}
}

public class WallSubGrid
{
	public int wallValue;
	public WallItem wi;
	public int i;
	public WallSubGrid()
	{
	}
	public WallSubGrid(int i)
	{
		this.i = i;
	}
}

[NoStaticTop]
[PrefabAttr("DollHouse/Prefab_DollHouse")]
public class DollHouseController : EasyBaseController<DollHouseView>
{
	public DollHouseInfo dollHouseInfo;

	public UIMainGameView objUIMainGameView;

	public DollHouseView dlv;

	public bool isBack;

	public DollHouseController()
	{
	}

	public override void OnShow()
	{
	}
	public override void DoShow(BaseController subMoudle, object obj)
	{
        StaticModelController.HideStaticMoudle();
		isBack = true;
		dlv.BackFromSubModlue();
	}
}
