// Stand-in for DOTween's DG.Tweening.Tweener: a tween that changes one value of a target from the
// value it holds when the tween starts to an end value.
using System;

namespace DG.Tweening
{
    public class Tweener : Tween
    {
        readonly Action _startup;
        readonly Action<float> _apply;

        internal Tweener(float duration, Action startup, Action<float> apply) : base(duration)
        {
            _startup = startup;
            _apply = apply;
        }

        internal override void Startup()
        {
            _startup();
        }

        internal override void Apply(float eased)
        {
            _apply(eased);
        }
    }
}
