using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The skill preview scene's setup, read by its SkillChara and SkillPlay: the caster, the main
/// target and the others of both sides, the places effects land when no role is hit, the
/// Resources folders of role models and skill effects, the label naming the role to load and the
/// hit effect played on a hurt role.
/// </summary>
public class SkillTest : MonoBehaviour
{
    public SkillChara fireRole;

    public SkillChara targetRole;

    public List<SkillChara> friendRoles;

    public List<SkillChara> targetFriendRoles;

    public Transform ownPos;

    public Transform targetPos;

    public string rolePath;

    public string skillPath;

    public UILabel label_Role;

    public GameObject hurt2;
}
