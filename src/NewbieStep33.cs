/// <summary>
/// Declares an empty NewbieBigStep subclass with no members of its own.
/// </summary>
public class NewbieStep33 : NewbieBigStep
{
}
