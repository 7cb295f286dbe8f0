/// <summary>
/// How a battle text (TextType) flies over a character in FlyNumber. FlyNumber.Create sorts a
/// character's texts by this value, so the declaration order is the order they show in: PRESHOW
/// first, as its name says. UP and DOWN add an arrow beside a stat word and play the stat sound;
/// the stat texts are made as ATTUP and ATTDOWN (ConfigClass.GetAttrText) and nothing makes UP or
/// DOWN otherwise, so ATTUP and ATTDOWN are the same values. BLOOD is an hp number; PARALLEL is
/// "number,text" shown side by side.
/// </summary>
public enum FlyType
{
    PRESHOW,
    NONE,
    UP,
    DOWN,
    BLOOD,
    PARALLEL,
    ATTUP = UP,
    ATTDOWN = DOWN
}
