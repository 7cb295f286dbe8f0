// The battle code names this enum AnimState and ModelAnimationControl names it
// ModelAnim.AnimState; it is one enum, so the short name points at the full one everywhere.
global using AnimState = ModelAnim.AnimState;

namespace ModelAnim
{
    /// <summary>
    /// A character's animation states. Each member's name is the animator state it plays
    /// (animator.Play(state.ToString())). none and miss are no clip: a defender with none
    /// reacts not at all, one with miss dodges. none is first, the value of a state never set.
    /// </summary>
    public enum AnimState
    {
        none,
        miss,
        f_Idle,
        f_TinyIdle,
        f_Run,
        f_Hit,
        f_Skill,
        f_Buff,
        f_HurtNormal,
        f_HurtOutFall,
        f_HurtAir,
        f_StandUp,
        f_Dodge,
        f_Die,
        f_Shift01,
        f_Shift02
    }
}
