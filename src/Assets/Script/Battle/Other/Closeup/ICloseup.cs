namespace Assets.Script.Battle.Other.Closeup
{
    /// <summary>
    /// A camera close-up in two stages: Closeup1 starts it (before a skill, at a death, a boss
    /// entrance or a win), Closeup2 plays its second part. Every close-up class in Closeup.cs
    /// implements it.
    /// </summary>
    public interface ICloseup
    {
        void Closeup1();

        void Closeup2();
    }
}
