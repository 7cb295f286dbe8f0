/// <summary>
/// Shared codes sent to or read from the server. The numbers are not written anywhere in the
/// client, so they follow the order of the names; the server stand-in reads them from here.
/// </summary>
public class Constant
{
    /// <summary>
    /// Doll house log types for G:DollHouseEventHandler.log (SweepLogView's tabs): the player's
    /// own record, and the friends who helped to clean.
    /// </summary>
    public const int my_record = 1;
    public const int friend_help_record = 2;

    /// <summary>
    /// Question.type of the daily quiz: answers given as texts or as pictures.
    /// </summary>
    public enum QuestionType
    {
        TEXT = 1,
        PIC = 2,
    }
}
