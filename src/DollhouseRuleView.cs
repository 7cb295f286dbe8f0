/*
 * Rule window view that appears with a shrink effect and holds no logic.
 */
using UnityEngine;

[AppearEffect(AppearType.SHRINK, true)]
public class DollhouseRuleView:EasySmallView
{
	
}
