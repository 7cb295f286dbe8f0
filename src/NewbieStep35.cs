/// <summary>
/// Declares one step method, Step_35_3_0, whose body is empty.
/// </summary>
public class NewbieStep35 : NewbieBigStep
{

    public void Step_35_3_0()
    {
    }
}
