// Stand-in for DOTween: move and fade tweens run by the frame loop, their eases, and the DOTweenAnimation component.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only these seven eases exist here; DOTween itself has many more, such as its Sine, Back,
    /// Elastic and Bounce families.
    /// </summary>
    public enum Ease { Unset, Linear, InQuad, OutQuad, OutQuart, OutCirc, OutExpo }

    // A value animated from where it is when the tween starts to its end value, a step each frame.
    public class Tweener
    {
        internal UnityEngine.Object target;
        internal float duration, delay, position;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1, loopsDone;
        internal bool backwards, playing = true, started;
        internal Action begin;
        internal Action<float> apply;
        internal TweenCallback onComplete, onRewind;

        /// <summary>
        /// Tweens here offer only SetEase, SetLoops and OnComplete. SetLoops takes no LoopType, so
        /// DOTween's Yoyo and Incremental loops cannot be asked for, and calls such as Kill, Pause
        /// or SetDelay are not available.
        /// </summary>
        public Tweener SetEase(Ease ease) { this.ease = ease; return this; }
        // -1 repeats for ever; each loop restarts from the start value.
        public Tweener SetLoops(int loops) { this.loops = loops == 0 ? 1 : loops; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.OutQuart: return 1 - Mathf.Pow(1 - t, 4);
                case Ease.OutCirc: return Mathf.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.OutExpo: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
                default: return 1 - (1 - t) * (1 - t); // OutQuad, DOTween's default
            }
        }

        void Apply() { apply(Evaluate(ease, duration <= 0 ? 1 : Mathf.Clamp01(position / duration))); }

        // Advances by dt seconds; false once it has stopped (a DOTweenAnimation's tween is added again when replayed).
        internal bool Step(float dt)
        {
            if (target == null) return false;
            if (!playing) return false;
            if (delay > 0) { delay -= dt; if (delay > 0) return true; dt = -delay; delay = 0; }
            if (!started) { started = true; begin?.Invoke(); }
            position += backwards ? -dt : dt;
            if (!backwards && position >= duration)
            {
                if (loops < 0 || ++loopsDone < loops) { position = duration > 0 ? position % duration : 0; Apply(); return true; }
                position = duration; Apply(); playing = false;
                onComplete?.Invoke();
                return false;
            }
            if (backwards && position <= 0)
            {
                position = 0; Apply(); playing = false;
                onRewind?.Invoke();
                return false;
            }
            Apply();
            return true;
        }

        internal static Tweener Vector(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool snapping)
        {
            var t = new Tweener { target = target, duration = duration };
            Vector3 start = Vector3.zero;
            t.begin = () => start = get();
            t.apply = k =>
            {
                Vector3 v = Vector3.LerpUnclamped(start, end, k);
                set(snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v);
            };
            return TweenRunner.Add(t);
        }

        internal static Tweener Fade(Graphic g, float end, float duration)
        {
            var t = new Tweener { target = g, duration = duration };
            float start = 0;
            t.begin = () => start = g.color.a;
            t.apply = k => { Color c = g.color; g.color = new Color(c.r, c.g, c.b, Mathf.LerpUnclamped(start, end, k)); };
            return TweenRunner.Add(t);
        }
    }

    // The hidden object whose Update advances every tween.
    internal class TweenRunner : MonoBehaviour
    {
        static TweenRunner s_Runner;
        static readonly List<Tweener> s_Tweens = new List<Tweener>();

        internal static Tweener Add(Tweener t)
        {
            if (s_Runner == null)
            {
                var go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideInHierarchy;
                DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<TweenRunner>();
            }
            if (!s_Tweens.Contains(t)) s_Tweens.Add(t);
            return t;
        }

        void Update()
        {
            foreach (Tweener t in s_Tweens.ToArray())
            {
                bool keep = false;
                try { keep = t.Step(Time.deltaTime); }
                catch (Exception e) { Debug.LogException(e); }
                if (!keep) s_Tweens.Remove(t);
            }
        }
    }

    /// <summary>
    /// Only these four shortcuts exist here, out of DOTween's much larger set.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tweener.Vector(t, () => t.position, v => t.position = v, endValue, duration, snapping);
        }
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tweener.Vector(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, snapping);
        }
        // Moves x alone; y and z stay free for other changes while it runs.
        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Tweener.Vector(t, () => t.position, v => t.position = new Vector3(v.x, t.position.y, t.position.z), new Vector3(endValue, 0, 0), duration, snapping);
        }
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Tweener.Fade(target, endValue, duration);
        }
    }

    // A tween set up in the scene, played only when asked: forward it runs from the object's start state to
    // the end value, backwards it returns; onComplete fires when a forward play ends, onRewind when a backward one does.
    public class DOTweenAnimation : MonoBehaviour
    {
        /// <summary>
        /// DOTween's own component also has autoPlay, on by default. This one has no autoPlay, so
        /// nothing moves until DOPlayForward or DOPlayBackwards is called.
        /// </summary>
        public DOTweenAnimationType animationType = DOTweenAnimationType.LocalMove;
        public string id = "";
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public bool isRelative;
        public Vector3 endValueV3;
        public float endValueFloat;
        public UnityEvent onComplete = new UnityEvent();
        public UnityEvent onRewind = new UnityEvent();

        Tweener m_Tween;

        // The start state is the object's state at the first play.
        void Create()
        {
            if (m_Tween != null) return;
            var t = new Tweener { target = this, duration = duration, delay = delay, ease = easeType, playing = false };
            t.onComplete = () => onComplete.Invoke();
            t.onRewind = () => onRewind.Invoke();
            Transform tr = transform;
            switch (animationType)
            {
                case DOTweenAnimationType.Fade:
                    Graphic g = GetComponent<Graphic>();
                    float a0 = g != null ? g.color.a : 0, a1 = isRelative ? a0 + endValueFloat : endValueFloat;
                    t.apply = k => { if (g != null) { Color c = g.color; g.color = new Color(c.r, c.g, c.b, Mathf.LerpUnclamped(a0, a1, k)); } };
                    break;
                case DOTweenAnimationType.Scale:
                    Vector(t, tr.localScale, v => tr.localScale = v);
                    break;
                case DOTweenAnimationType.None:
                    t.apply = k => { };
                    break;
                case DOTweenAnimationType.Move:
                    Vector(t, tr.position, v => tr.position = v);
                    break;
                default:
                    Vector(t, tr.localPosition, v => tr.localPosition = v);
                    break;
            }
            m_Tween = t;
        }

        void Vector(Tweener t, Vector3 start, Action<Vector3> set)
        {
            Vector3 end = isRelative ? start + endValueV3 : endValueV3;
            t.apply = k => set(Vector3.LerpUnclamped(start, end, k));
        }

        void Play(bool forward)
        {
            Create();
            Tweener t = m_Tween;
            t.backwards = !forward;
            if (forward ? t.position >= t.duration && t.started : t.position <= 0) return;
            t.playing = true;
            TweenRunner.Add(t);
        }

        // Every DOTweenAnimation on this object, or those with the id.
        void PlayAll(bool forward, string byId)
        {
            foreach (DOTweenAnimation a in GetComponents<DOTweenAnimation>())
                if (byId == null || a.id == byId) a.Play(forward);
        }

        public void DOPlayForward() { PlayAll(true, null); }
        public void DOPlayBackwards() { PlayAll(false, null); }
        public void DOPlayForward(string id) { PlayAll(true, id); }
        public void DOPlayBackwards(string id) { PlayAll(false, id); }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>
    /// Only five animation types exist here; DOTween's component offers more, such as rotation,
    /// colour and text animations.
    /// </summary>
    public enum DOTweenAnimationType { None, Move, LocalMove, Scale, Fade }
}
