/*
 * Pet requests routed to "G:PetHandler". DiamondSearch, Search and Show send no values, and all
 * three return a PetPlace.
 */
using System;
using System.Collections.Generic;

public class ReqPet : AbsRequest
{
	public ReqPet()
		: base()
	{
	}

    public void DiamondSearch(Action<PetPlace> action)
    {
        Send(action, "G:PetHandler.diamondSearch");
    }

    /// <summary>
    /// Takes a gateId and returns a PlaceInfo.
    /// </summary>
    public void QueryGateInfo(Action<PlaceInfo> action, Int32 gateId)
    {
        Send(action, "G:PetHandler.queryGateInfo", gateId);
    }

    /// <summary>
    /// Sends the whole pet id list as one argument and expects a bool.
    /// </summary>
    public void SaveBattleArray(Action<bool> action, System.Collections.Generic.List<Int32> petIds)
    {
        Send(action, "G:PetHandler.saveBattleArray", petIds);
    }

    public void Search(Action<PetPlace> action)
    {
        Send(action, "G:PetHandler.search");
    }

    public void Show(Action<PetPlace> action)
    {
        Send(action, "G:PetHandler.show");
    }

}
