// Stand-in for DOTween's update loop: holds the live tweens and advances them once a frame by
// Time.deltaTime, from a "[DOTween]" object whose Update the engine runs each frame; EngineLoop.Reset
// clears them.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenManager
    {
        static readonly List<Tween> _tweens = new List<Tween>();
        static DOTweenComponent _runner;

        static TweenManager()
        {
            // a fresh engine (EngineLoop.Reset) has no tweens and no runner object
            EngineLoop.OnReset += () => { _tweens.Clear(); _runner = null; };
        }

        internal static void Add(Tween t)
        {
            _tweens.Add(t);
            if (_runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                _runner = go.AddComponent<DOTweenComponent>();
            }
        }

        internal static void Remove(Tween t)
        {
            _tweens.Remove(t);
        }

        internal static void Update(float delta)
        {
            foreach (Tween t in _tweens.ToArray())
            {
                t.Update(delta);
            }
        }
    }

    /// <summary>The hidden component that gives the tweens their frames.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            TweenManager.Update(Time.deltaTime);
        }
    }
}
