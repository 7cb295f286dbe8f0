/*
 * Controller type that binds PetRadarView to the EasyBaseController base and adds no members of
 * its own.
 */
using UnityEngine;
using LitJson;

[NoStaticTop()]
public class PetRadarController : EasyBaseController<PetRadarView>
{

}
