/// <summary>
/// The state of a daily task or achievement (BaseTaskAchieveData.state): 1 is finished and not
/// yet claimed (TaskAchievementView counts state 1 as claimable and hides state 2, claimed).
/// </summary>
public enum AchievementType
{
    Finish = 1,
}
