/// <summary>
/// The step of the preview cycle a ModelAnimationControl plays (shift 1, shift 2, normal attack,
/// skill). 0 is no step: ModelAnimationControl.OnEnable replays only a status other than 0.
/// </summary>
public enum AnimationStatus
{
    HENSHIN_SHIFT1 = 1,
    HENSHIN_SHIFT2 = 2,
    NORMAOL = 3,
    SKILL = 4,
}
