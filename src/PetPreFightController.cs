/*
 * Binds PetPreFightView to EasyBaseController without adding members.
 */
using UnityEngine;

public class PetPreFightController : EasyBaseController<PetPreFightView>
{

}
