namespace DG.Tweening { public class Tween {} public class Tweener : Tween {} public class Sequence : Tween {} public enum Ease { Linear } public enum LoopType { Restart } public static class DOTween {} }
namespace DG.Tweening.Core { public class TweenerCore<T1,T2,T3> : DG.Tweening.Tweener {} }
