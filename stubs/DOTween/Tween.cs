// Stand-in for DOTween's DG.Tweening.Tween: the timeline of one tween (duration, loops, easing,
// direction, play state). TweenManager advances every live tween by the frame's Time.deltaTime.
using System;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;
        internal bool autoKill = true;
        internal bool isPlaying = true;
        internal bool isBackwards;
        internal bool active = true;
        /// <summary>Time run through the whole tween, from 0 to duration x loops.</summary>
        internal float position;
        internal bool startupDone;

        internal Tween(float duration)
        {
            this.duration = duration;
            TweenManager.Add(this);
        }

        /// <summary>Reads the target's current value as the start value (once, on the first run).</summary>
        internal abstract void Startup();
        /// <summary>Sets the target to the value at the given eased fraction; loops already done come in as whole numbers for incremental loops.</summary>
        internal abstract void Apply(float eased);

        float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        internal void Update(float delta)
        {
            if (!active || !isPlaying)
            {
                return;
            }
            if (!startupDone)
            {
                Startup();
                startupDone = true;
            }
            position += isBackwards ? -delta : delta;
            if (!isBackwards && position >= FullDuration)
            {
                position = FullDuration;
                Goto(position);
                isPlaying = false;
                if (autoKill)
                {
                    Kill();
                }
                return;
            }
            if (isBackwards && position <= 0)
            {
                position = 0;
                Goto(0);
                isPlaying = false;
                return;
            }
            Goto(position);
        }

        void Goto(float pos)
        {
            if (duration <= 0)
            {
                Apply(pos > 0 || !isBackwards ? 1 : 0);
                return;
            }
            int loop = (int)Math.Floor(pos / duration);
            float local = pos - loop * duration;
            if (loops >= 0 && loop >= loops)
            {
                loop = loops - 1;
                local = duration;
            }
            float t = local / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                t = 1 - t;
            }
            float eased = EaseCurve.Evaluate(easeType, t);
            if (loopType == LoopType.Incremental)
            {
                eased += loop;
            }
            Apply(eased);
        }

        public void Play()
        {
            if (active)
            {
                isPlaying = true;
            }
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void PlayBackwards()
        {
            if (active)
            {
                isBackwards = true;
                isPlaying = true;
            }
        }

        /// <summary>Rewinds to the start value and plays forward from there.</summary>
        public void Restart(bool includeDelay = true)
        {
            if (!active)
            {
                return;
            }
            if (!startupDone)
            {
                Startup();
                startupDone = true;
            }
            isBackwards = false;
            position = 0;
            Goto(0);
            isPlaying = true;
        }

        public bool IsActive() { return active; }

        /// <summary>With complete, first sets the target to its end value (not for infinite loops).</summary>
        public void Kill(bool complete = false)
        {
            if (!active)
            {
                return;
            }
            if (complete && loops >= 0)
            {
                if (!startupDone)
                {
                    Startup();
                    startupDone = true;
                }
                position = FullDuration;
                Goto(position);
            }
            active = false;
            isPlaying = false;
            TweenManager.Remove(this);
        }
    }
}
