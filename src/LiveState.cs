/*
 * Base for battle-wide states; Awake caches the sibling Live component.
 */
using UnityEngine;

/// <summary>
/// 战场状态基类
/// </summary>
public class LiveState : MonoBehaviour
{
	protected Live live;
	
	protected void Awake()
	{
		this.live = base.gameObject.GetComponent<Live>();
	}
}
