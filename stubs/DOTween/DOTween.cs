// Stand-in for DOTween's DOTween class (DG.Tweening): creates tweens and sequences, keeps the active ones and
// advances them on the player loop (Time.deltaTime, or Time.unscaledDeltaTime for SetUpdate(true) tweens).
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTween
    {
        public static float timeScale = 1f;
        public static Ease defaultEaseType = Ease.OutQuad;
        public static LoopType defaultLoopType = LoopType.Restart;
        public static bool defaultAutoKill = true;
        public static bool defaultAutoPlay = true;
        /// <summary>
        /// defaultAutoPlay is a plain bool here, while DOTween types it as its AutoPlay enum, which
        /// can auto-play tweeners, sequences, both or neither.
        /// </summary>
        public static bool defaultTimeScaleIndependent;

        static readonly List<Tween> ActiveTweens = new List<Tween>();
        static bool _hooked;

        /// <summary>
        /// This stub starts updating when the first tween is registered, by adding Update to
        /// PlayerLoop's update hooks and Clear to its reset hooks. DOTween instead initializes
        /// itself by creating a hidden GameObject with its own updating component.
        /// </summary>
        static void Hook()
        {
            if (_hooked) return;
            _hooked = true;
            PlayerLoop.updateHooks += Update;
            PlayerLoop.resetHooks += Clear;
        }

        internal static void AddActive(Tween t)
        {
            Hook();
            ActiveTweens.Add(t);
            if (!defaultAutoPlay) t.isPlaying = false;
        }

        internal static void RemoveActive(Tween t)
        {
            ActiveTweens.Remove(t);
        }

        static void Update()
        {
            if (ActiveTweens.Count == 0) return;
            var snapshot = ActiveTweens.ToArray();
            foreach (var t in snapshot)
            {
                if (!t.active || t.sequenceParent != null) continue;
                if (t.IsTargetDestroyed())
                {
                    KillTween(t, false, true);
                    continue;
                }
                if (!t.isPlaying) continue;
                float dt = (t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime) * t.timeScale * timeScale;
                t.Advance(dt);
            }
        }

        // Clears every tween (PlayerLoop.Reset).
        internal static void Clear()
        {
            foreach (var t in ActiveTweens)
            {
                t.active = false;
                t.OnKilled();
            }
            ActiveTweens.Clear();
        }

        internal static void KillTween(Tween t, bool fireOnKill, bool quiet = false)
        {
            if (!t.active) return;
            t.active = false;
            t.isPlaying = false;
            ActiveTweens.Remove(t);
            t.OnKilled();
            if (fireOnKill && !quiet && t.onKill != null) t.onKill();
        }

        internal static T Register<T>(T t) where T : Tween
        {
            AddActive(t);
            return t;
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Register(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, FloatPlugin.Instance));
        }

        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Register(new TweenerCore<int, int, NoOptions>(getter, setter, endValue, duration, IntPlugin.Instance));
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Register(new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration, Vector2Plugin.Instance));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Register(new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, Vector3Plugin.Instance));
        }

        public static TweenerCore<Vector4, Vector4, VectorOptions> To(DOGetter<Vector4> getter, DOSetter<Vector4> setter, Vector4 endValue, float duration)
        {
            return Register(new TweenerCore<Vector4, Vector4, VectorOptions>(getter, setter, endValue, duration, Vector4Plugin.Instance));
        }

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Register(new TweenerCore<Color, Color, ColorOptions>(getter, setter, endValue, duration, ColorPlugin.Instance));
        }

        // A virtual tween: calls setter with values from startValue to endValue.
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float v = startValue;
            var t = To(() => v, x => { v = x; setter(x); }, endValue, duration);
            return t;
        }

        public static TweenerCore<Color, Color, ColorOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            var t = new TweenerCore<Color, Color, ColorOptions>(getter, setter, new Color(0f, 0f, 0f, endValue), duration, ColorPlugin.Instance);
            t.plugOptions.alphaOnly = true;
            return Register(t);
        }

        internal static TweenerCore<Vector3, Vector3, QuaternionOptions> ToEuler(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, RotateMode mode)
        {
            var t = new TweenerCore<Vector3, Vector3, QuaternionOptions>(getter, setter, endValue, duration, EulerPlugin.Instance);
            t.plugOptions.rotateMode = mode;
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd) t.isRelative = true;
            return Register(t);
        }

        public static Sequence Sequence()
        {
            return Register(new Sequence());
        }

        static bool Matches(Tween t, object targetOrId)
        {
            return Equals(t.id, targetOrId) || (t.target != null && ReferenceEquals(t.target, targetOrId));
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            int n = 0;
            foreach (var t in ActiveTweens.ToArray())
            {
                if (!t.active || !Matches(t, targetOrId)) continue;
                if (complete) t.CompleteNow(true);
                KillTween(t, true);
                n++;
            }
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            int n = 0;
            foreach (var t in ActiveTweens.ToArray())
            {
                if (!t.active) continue;
                if (complete) t.CompleteNow(true);
                KillTween(t, true);
                n++;
            }
            return n;
        }

        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            int n = 0;
            foreach (var t in ActiveTweens.ToArray())
            {
                if (!t.active || !Matches(t, targetOrId)) continue;
                t.CompleteNow(withCallbacks);
                n++;
            }
            return n;
        }

        public static int Pause(object targetOrId)
        {
            int n = 0;
            foreach (var t in ActiveTweens)
            {
                if (t.active && Matches(t, targetOrId) && t.isPlaying) { t.isPlaying = false; n++; }
            }
            return n;
        }

        public static int Play(object targetOrId)
        {
            int n = 0;
            foreach (var t in ActiveTweens)
            {
                if (t.active && Matches(t, targetOrId) && !t.isPlaying && !t.isComplete) { t.isPlaying = true; n++; }
            }
            return n;
        }

        public static List<Tween> TweensById(object id, bool playingOnly = false)
        {
            List<Tween> result = null;
            foreach (var t in ActiveTweens)
            {
                if (!t.active || !Equals(t.id, id) || (playingOnly && !t.isPlaying)) continue;
                if (result == null) result = new List<Tween>();
                result.Add(t);
            }
            return result;
        }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            foreach (var t in ActiveTweens)
            {
                if (t.active && Matches(t, targetOrId) && (!alsoCheckIfIsPlaying || t.isPlaying)) return true;
            }
            return false;
        }

        public static int TotalPlayingTweens()
        {
            int n = 0;
            foreach (var t in ActiveTweens) if (t.active && t.isPlaying) n++;
            return n;
        }
    }
}
