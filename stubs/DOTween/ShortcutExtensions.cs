// Stand-in for DOTween's ShortcutExtensions (DG.Tweening): the Transform tweens (move, scale, rotate, punch, shake,
// path, jump) and the per-target DOKill/DOComplete/DOPause/DOPlay, as src calls them.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static TweenerCore<Vector3, Vector3, VectorOptions> Vec(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter,
            Vector3 endValue, float duration, AxisConstraint axis, bool snapping)
        {
            var t = DOTween.To(getter, setter, endValue, duration);
            t.plugOptions.axisConstraint = axis;
            t.plugOptions.snapping = snapping;
            t.target = target;
            return t;
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vec(target, () => target.position, x => target.position = x, endValue, duration, AxisConstraint.None, snapping);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vec(target, () => target.position, x => target.position = x, new Vector3(endValue, 0f, 0f), duration, AxisConstraint.X, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vec(target, () => target.position, x => target.position = x, new Vector3(0f, endValue, 0f), duration, AxisConstraint.Y, snapping);
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vec(target, () => target.position, x => target.position = x, new Vector3(0f, 0f, endValue), duration, AxisConstraint.Z, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vec(target, () => target.localPosition, x => target.localPosition = x, endValue, duration, AxisConstraint.None, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vec(target, () => target.localPosition, x => target.localPosition = x, new Vector3(endValue, 0f, 0f), duration, AxisConstraint.X, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vec(target, () => target.localPosition, x => target.localPosition = x, new Vector3(0f, endValue, 0f), duration, AxisConstraint.Y, snapping);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Vec(target, () => target.localPosition, x => target.localPosition = x, new Vector3(0f, 0f, endValue), duration, AxisConstraint.Z, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vec(target, () => target.localScale, x => target.localScale = x, endValue, duration, AxisConstraint.None, false);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return Vec(target, () => target.localScale, x => target.localScale = x, new Vector3(endValue, endValue, endValue), duration, AxisConstraint.None, false);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Vec(target, () => target.localScale, x => target.localScale = x, new Vector3(endValue, 0f, 0f), duration, AxisConstraint.X, false);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Vec(target, () => target.localScale, x => target.localScale = x, new Vector3(0f, endValue, 0f), duration, AxisConstraint.Y, false);
        }

        public static Tweener DOScaleZ(this Transform target, float endValue, float duration)
        {
            return Vec(target, () => target.localScale, x => target.localScale = x, new Vector3(0f, 0f, endValue), duration, AxisConstraint.Z, false);
        }

        /// <summary>
        /// Here WorldAxisAdd and LocalAxisAdd both just add the value to the euler angles. DOTween
        /// rotates around the world or local axes with quaternions, so results can differ when more
        /// than one axis turns.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var t = DOTween.ToEuler(() => target.eulerAngles, x => target.eulerAngles = x, endValue, duration, mode);
            t.target = target;
            return t;
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var t = DOTween.ToEuler(() => target.localEulerAngles, x => target.localEulerAngles = x, endValue, duration, mode);
            t.target = target;
            return t;
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            Quaternion start = Quaternion.identity;
            return DOTween.Register(new CustomTweener(target, duration,
                () => start = target.rotation,
                (e, l) => target.rotation = Quaternion.SlerpUnclamped(start, endValue, e)));
        }

        public static Tweener DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            Quaternion start = Quaternion.identity;
            return DOTween.Register(new CustomTweener(target, duration,
                () => start = target.localRotation,
                (e, l) => target.localRotation = Quaternion.SlerpUnclamped(start, endValue, e)));
        }

        // Punch: swings towards the punch vector and back with decaying oscillations, ending where it started.
        static float PunchCurve(float t, int vibrato, float elasticity)
        {
            float swings = Math.Max(1, vibrato);
            // DOTween builds a punch as a path through several waypoints. This stub uses a single
            // decaying sine instead, with vibrato as the number of half-swings, so the motion
            // matches DOTween only in shape.
            float s = (float)Math.Sin(t * Math.PI * swings) * (1f - t);
            if (s < 0f) s *= Math.Max(0f, Math.Min(1f, elasticity));
            return s;
        }

        static Tweener Punch(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            Vector3 start = Vector3.zero;
            return DOTween.Register(new CustomTweener(target, duration,
                () => start = get(),
                (e, l) => set(start + punch * PunchCurve(e, vibrato, elasticity))));
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Punch(target, () => target.localScale, v => target.localScale = v, punch, duration, vibrato, elasticity);
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            // snapping is ignored here, unlike DOTween, which rounds the punched position to whole
            // numbers.
            return Punch(target, () => target.localPosition, v => target.localPosition = v, punch, duration, vibrato, elasticity);
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Punch(target, () => target.localEulerAngles, v => target.localEulerAngles = v, punch, duration, vibrato, elasticity);
        }

        // Shake: moves through random offsets (seeded, so runs repeat) that fade out, ending where it started.
        static Tweener Shake(Transform target, Func<Vector3> get, Action<Vector3> set, float duration, Vector3 strength,
            int vibrato, float randomness, bool fadeOut)
        {
            Vector3 start = Vector3.zero;
            // randomness is never read. DOTween uses it to vary the direction of each shake step,
            // while here each axis gets an independent offset within plus or minus its strength.
            int steps = Math.Max(2, (int)Math.Round(Math.Max(1, vibrato) * Math.Max(0.1f, duration)));
            var offsets = new Vector3[steps + 1];
            var rnd = new System.Random(steps * 7919 + vibrato);
            for (int i = 1; i < steps; i++)
            {
                float f = fadeOut ? 1f - (float)i / steps : 1f;
                offsets[i] = new Vector3(
                    strength.x * f * (float)(rnd.NextDouble() * 2 - 1),
                    strength.y * f * (float)(rnd.NextDouble() * 2 - 1),
                    strength.z * f * (float)(rnd.NextDouble() * 2 - 1));
            }
            var t = new CustomTweener(target, duration,
                () => start = get(),
                (e, l) =>
                {
                    float p = l * steps;
                    int i = Math.Min(steps - 1, (int)Math.Floor(p));
                    float f = p - i;
                    set(start + offsets[i] + (offsets[i + 1] - offsets[i]) * f);
                });
            t.easeType = Ease.Linear;
            return DOTween.Register(t);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            // snapping is ignored by both DOShakePosition overloads here, while DOTween rounds the
            // shaken position to whole numbers.
            return Shake(target, () => target.localPosition, v => target.localPosition = v, duration,
                new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return Shake(target, () => target.localPosition, v => target.localPosition = v, duration, strength, vibrato, randomness, fadeOut);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90f, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true)
        {
            return Shake(target, () => target.localEulerAngles, v => target.localEulerAngles = v, duration,
                new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true)
        {
            return Shake(target, () => target.localEulerAngles, v => target.localEulerAngles = v, duration, strength, vibrato, randomness, fadeOut);
        }

        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true)
        {
            return Shake(target, () => target.localScale, v => target.localScale = v, duration,
                new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);
        }

        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true)
        {
            return Shake(target, () => target.localScale, v => target.localScale = v, duration, strength, vibrato, randomness, fadeOut);
        }

        // Path: from the current position through the waypoints, straight or Catmull-Rom, at constant speed.
        static Tweener Path(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3[] path, float duration,
            PathType pathType, int resolution)
        {
            var samples = new List<Vector3>();
            var lengths = new List<float>();
            var t = new CustomTweener(target, duration,
                () =>
                {
                    var points = new List<Vector3> { get() };
                    if (path != null) points.AddRange(path);
                    BuildPath(points, pathType, Math.Max(1, resolution), samples, lengths);
                },
                (e, l) => set(SamplePath(samples, lengths, e)));
            return DOTween.Register(t);
        }

        static void BuildPath(List<Vector3> points, PathType pathType, int resolution, List<Vector3> samples, List<float> lengths)
        {
            samples.Clear();
            lengths.Clear();
            samples.Add(points[0]);
            for (int i = 0; i < points.Count - 1; i++)
            {
                if (pathType == PathType.Linear)
                {
                    samples.Add(points[i + 1]);
                    continue;
                }
                Vector3 p0 = points[Math.Max(0, i - 1)];
                Vector3 p1 = points[i];
                Vector3 p2 = points[i + 1];
                Vector3 p3 = points[Math.Min(points.Count - 1, i + 2)];
                for (int s = 1; s <= resolution; s++)
                {
                    float u = (float)s / resolution;
                    samples.Add(CatmullRom(p0, p1, p2, p3, u));
                }
            }
            float total = 0f;
            lengths.Add(0f);
            for (int i = 1; i < samples.Count; i++)
            {
                total += (samples[i] - samples[i - 1]).magnitude;
                lengths.Add(total);
            }
        }

        static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float u)
        {
            float u2 = u * u;
            float u3 = u2 * u;
            return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
        }

        static Vector3 SamplePath(List<Vector3> samples, List<float> lengths, float f)
        {
            if (samples.Count == 0) return Vector3.zero;
            float total = lengths[lengths.Count - 1];
            if (samples.Count == 1 || total <= 0f) return samples[samples.Count - 1];
            float d = f * total;
            if (d <= 0f) return samples[0];
            if (d >= total) return samples[samples.Count - 1];
            int i = 1;
            while (i < lengths.Count - 1 && lengths[i] < d) i++;
            float seg = lengths[i] - lengths[i - 1];
            float k = seg <= 0f ? 1f : (d - lengths[i - 1]) / seg;
            return samples[i - 1] + (samples[i] - samples[i - 1]) * k;
        }

        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathMode and gizmoColor are ignored here. DOTween uses pathMode for orientation when
            // the path tween looks ahead, and gizmoColor to draw the path in the editor.
            return Path(target, () => target.position, v => target.position = v, path, duration, pathType, resolution);
        }

        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return Path(target, () => target.localPosition, v => target.localPosition = v, path, duration, pathType, resolution);
        }

        // Jump: moves straight to the end value while hopping numJumps times up to jumpPower.
        static Sequence Jump(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float jumpPower,
            int numJumps, float duration)
        {
            var s = DOTween.Sequence();
            s.target = target;
            Vector3 start = Vector3.zero;
            Vector3 end = endValue;
            int jumps = Math.Max(1, numJumps);
            var child = new CustomTweener(target, duration,
                () =>
                {
                    start = get();
                    end = s.isRelative ? start + endValue : endValue;
                },
                (e, l) =>
                {
                    Vector3 p = start + (end - start) * e;
                    float f = l * jumps;
                    f -= (float)Math.Floor(f);
                    if (l >= 1f) f = 0f;
                    // Each hop here is a parabola, 4·f·(1−f) times jumpPower, peaking at f 0.5.
                    // DOTween instead joins a relative Y move that yoyos up with OutQuad and down,
                    // looping twice per jump.
                    p.y += jumpPower * 4f * f * (1f - f);
                    set(p);
                });
            child.easeType = Ease.Linear;
            DOTween.Register(child);
            s.DoAppend(child);
            return s;
        }

        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            // snapping is ignored by DOJump and DOLocalJump here, while DOTween rounds the jumping
            // position to whole numbers.
            return Jump(target, () => target.position, v => target.position = v, endValue, jumpPower, numJumps, duration);
        }

        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return Jump(target, () => target.localPosition, v => target.localPosition = v, endValue, jumpPower, numJumps, duration);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            return DOTween.Complete(target, withCallbacks);
        }

        public static int DOPause(this Component target)
        {
            return DOTween.Pause(target);
        }

        public static int DOPlay(this Component target)
        {
            return DOTween.Play(target);
        }
    }
}
