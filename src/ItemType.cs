/// <summary>
/// Award types (Award.type) as int constants: mail code switches on the int with them, so they
/// are constants, not an enum. Each currency's value is the one its icon is named after (an
/// award of type N shows icon "-N", see ChapterHelper.AwardToImg, and EmailDisplayMessage gives
/// GOLD icon "-2", GEM "-3" and so on). ITEM and PROP are the plain item award, type 0
/// (Award.TYPE_ITEM).
/// </summary>
public class ItemType
{
    public const int ITEM = 0;

    public const int PROP = 0;

    public const int GOLD = 2;

    public const int GEM = 3;

    public const int LOVE = 4;

    public const int STRENGTH = 5;

    public const int EXPLOIT = 7;

    public const int ONE_KEY_FINISH = 13;
}
