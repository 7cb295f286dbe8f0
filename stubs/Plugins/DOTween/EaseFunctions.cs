// Stand-in for DOTween's ease curves: one plain formula per Ease the game uses.
namespace DG.Tweening
{
    internal static class EaseFunctions
    {
        /// <summary>The eased position for a linear position t in 0..1.</summary>
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.InQuart:
                    return t * t * t * t;
                default:
                    return t;
            }
        }
    }
}
