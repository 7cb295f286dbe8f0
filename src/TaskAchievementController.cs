/*
 * Task and achievement controller tied to TaskAchievementView.
 */
using UnityEngine;

public class TaskAchievementController : EasyBaseController<TaskAchievementView>
{

}
