// Stand-in for DataEye's gender values (DCGender). The game passes its player sex plus one, its sex
// being 0 for female and 1 for male (see ModifySex.cs).
public enum DCGender
{
    FEMALE = 1,
    MALE = 2
}
