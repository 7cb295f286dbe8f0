/// <summary>
/// Switches for trying out role skills: isChangePos keeps FxsLoader from loading the gate's NPCs
/// for a PVE or test battle, isCloseup makes every skill of a left-side character open with a
/// close-up. Both are off in the game.
/// </summary>
public class TestRoleSkill
{
    public static bool isChangePos;

    public static bool isCloseup;
}
