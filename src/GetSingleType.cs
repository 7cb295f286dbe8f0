/// <summary>
/// What the single-reward screen (GetSingleRoleView) shows. ROLE, GOTROLE and any other value show
/// a role; GOTROLE also changes the title. FITMENT is furniture, PET a pet, Tree the doll house
/// tree. GETNEWROLE and COMPOUNDROLE are set by CompoundView for a role made from fragments, new or
/// already owned. ROLE is first, as the controller's default.
/// </summary>
public enum GetSingleType
{
    ROLE,
    GOTROLE,
    FITMENT,
    PET,
    Tree,
    GETNEWROLE,
    COMPOUNDROLE,
}
