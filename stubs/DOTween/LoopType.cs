// Stand-in for DOTween's DG.Tweening.LoopType: how a looping tween starts its next loop.
namespace DG.Tweening
{
    public enum LoopType
    {
        /// <summary>Each loop starts again from the start value.</summary>
        Restart,
        /// <summary>Loops go forward and backward in turn.</summary>
        Yoyo,
        /// <summary>Each loop goes on from where the last one ended, by the same change.</summary>
        Incremental
    }
}
