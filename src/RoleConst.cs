using ConsoleApplication1;

/// <summary>
/// 角色常量
/// </summary>
public class RoleConst : Complex
{
    /// <summary>
    /// 白色
    /// </summary>
    public const int QUALITY_WHITE = 0;
    /// <summary>
    /// 绿色
    /// </summary>
    public const int QUALITY_GREEN = 1;
    /// <summary>
    /// 蓝色
    /// </summary>
    public const int QUALITY_BLUE = 2;
    /// <summary>
    /// 紫色
    /// </summary>
    public const int QUALITY_PURPLE = 3;
    /// <summary>
    /// 紫色1星
    /// </summary>
    public const int QUALITY_PURPLE_1 = 4;
    /// <summary>
    /// 橙色
    /// </summary>
    public const int QUALITY_ORANGE = 5;
    /// <summary>
    /// 橙色1星
    /// </summary>
    public const int QUALITY_ORANGE_1 = 6;
    /// <summary>
    /// 橙色2星
    /// </summary>
    public const int QUALITY_ORANGE_2 = 7;
    /// <summary>
    /// 金色
    /// </summary>
    public const int QUALITY_GOLD = 8;
    /// <summary>
    /// 金色1星
    /// </summary>
    public const int QUALITY_GOLD_1 = 9;
    /// <summary>
    /// 金色2星
    /// </summary>
    public const int QUALITY_GOLD_2 = 10;
    /// <summary>
    /// 金色3星
    /// </summary>
    public const int QUALITY_GOLD_3 = 11;

	/// <summary>
	/// Holds only quality constants, ordered from white (0) to gold with 3 stars (11), so a higher
	/// value means a higher quality.
	/// </summary>
	public RoleConst()
	{
		
	}
	/// <summary>
	/// Empty: this type has no wire fields.
	/// </summary>
	public override void Read(ReceiveMsg rm)
	{
	}
	
	/// <summary>
	/// Writes nothing, to mirror the empty Read.
	/// </summary>
	public override void Write(Message msg)
	{
	}
}
