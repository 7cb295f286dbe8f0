/*
 * Declares no members; first-charge behaviour lives in FirstChargeView below.
 */
using UnityEngine;
using DG.Tweening;

public class FirstChargeController : EasyBaseController<FirstChargeView>
{
	
}
