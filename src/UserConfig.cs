/// <summary>
/// Flags marking whether two first-time button actions have happened.
/// </summary>
public class UserConfig
{
	// 是否首次点开雷达
	public bool hasFirstSpendSearchPetRadar = false;

	// 是否首次点击可强化全部装备按钮
	public bool hasFirstEquipAllUpLevel = false;
}
