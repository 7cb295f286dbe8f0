/// <summary>
/// What a scripted skill or buff does (Script, StructorSkill, the runners): a normal hit, one of
/// the three states poison, freeze and chaos, or the clearing of one of them.
/// ConfigClass.GetAttckAnim plays f_Hit for Normal and f_Skill for anything else.
/// </summary>
public enum SkillType
{
    Normal,
    poison,
    freeze,
    chaos,
    clearChaos,
    clearFreeze,
    clearPoison
}
