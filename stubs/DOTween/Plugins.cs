// Stand-in for DOTween's value plugins (DG.Tweening.Plugins): interpolation of float, int, vectors, colors and rotations.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins
{
    internal sealed class FloatPlugin : TweenPlugin<float, float, FloatOptions>
    {
        internal static readonly FloatPlugin Instance = new FloatPlugin();
        internal override float FromValue(TweenerCore<float, float, FloatOptions> t, float value) { return value; }
        internal override float Add(float a, float b) { return a + b; }
        internal override float Sub(float a, float b) { return a - b; }
        internal override float Evaluate(TweenerCore<float, float, FloatOptions> t, float eased, int increments)
        {
            float v = t.startValue + t.changeValue * increments + t.changeValue * eased;
            return t.plugOptions.snapping ? (float)Math.Round(v) : v;
        }
    }

    internal sealed class IntPlugin : TweenPlugin<int, int, NoOptions>
    {
        internal static readonly IntPlugin Instance = new IntPlugin();
        internal override int FromValue(TweenerCore<int, int, NoOptions> t, int value) { return value; }
        internal override int Add(int a, int b) { return a + b; }
        internal override int Sub(int a, int b) { return a - b; }
        internal override int Evaluate(TweenerCore<int, int, NoOptions> t, float eased, int increments)
        {
            return (int)Math.Round(t.startValue + t.changeValue * increments + t.changeValue * (double)eased);
        }
    }

    internal sealed class Vector2Plugin : TweenPlugin<Vector2, Vector2, VectorOptions>
    {
        internal static readonly Vector2Plugin Instance = new Vector2Plugin();
        internal override Vector2 FromValue(TweenerCore<Vector2, Vector2, VectorOptions> t, Vector2 value) { return value; }
        internal override Vector2 Add(Vector2 a, Vector2 b) { return a + b; }
        internal override Vector2 Sub(Vector2 a, Vector2 b) { return a - b; }
        internal override Vector2 Evaluate(TweenerCore<Vector2, Vector2, VectorOptions> t, float eased, int increments)
        {
            Vector2 v = t.startValue + t.changeValue * increments + t.changeValue * eased;
            if (t.plugOptions.axisConstraint != AxisConstraint.None)
            {
                Vector2 cur = t.getter();
                if (t.plugOptions.axisConstraint == AxisConstraint.X) cur.x = v.x;
                else if (t.plugOptions.axisConstraint == AxisConstraint.Y) cur.y = v.y;
                v = cur;
            }
            if (t.plugOptions.snapping) v = new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y));
            return v;
        }
    }

    internal sealed class Vector3Plugin : TweenPlugin<Vector3, Vector3, VectorOptions>
    {
        internal static readonly Vector3Plugin Instance = new Vector3Plugin();
        internal override Vector3 FromValue(TweenerCore<Vector3, Vector3, VectorOptions> t, Vector3 value) { return value; }
        internal override Vector3 Add(Vector3 a, Vector3 b) { return a + b; }
        internal override Vector3 Sub(Vector3 a, Vector3 b) { return a - b; }
        internal override Vector3 Evaluate(TweenerCore<Vector3, Vector3, VectorOptions> t, float eased, int increments)
        {
            Vector3 v = t.startValue + t.changeValue * increments + t.changeValue * eased;
            if (t.plugOptions.axisConstraint != AxisConstraint.None)
            {
                Vector3 cur = t.getter();
                if (t.plugOptions.axisConstraint == AxisConstraint.X) cur.x = v.x;
                else if (t.plugOptions.axisConstraint == AxisConstraint.Y) cur.y = v.y;
                else if (t.plugOptions.axisConstraint == AxisConstraint.Z) cur.z = v.z;
                v = cur;
            }
            if (t.plugOptions.snapping) v = new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
            return v;
        }
    }

    internal sealed class Vector4Plugin : TweenPlugin<Vector4, Vector4, VectorOptions>
    {
        internal static readonly Vector4Plugin Instance = new Vector4Plugin();
        internal override Vector4 FromValue(TweenerCore<Vector4, Vector4, VectorOptions> t, Vector4 value) { return value; }
        internal override Vector4 Add(Vector4 a, Vector4 b) { return a + b; }
        internal override Vector4 Sub(Vector4 a, Vector4 b) { return a - b; }
        internal override Vector4 Evaluate(TweenerCore<Vector4, Vector4, VectorOptions> t, float eased, int increments)
        {
            // Unlike DOTween's Vector4 plugin, this one ignores axisConstraint and snapping. A
            // Vector4 tween therefore writes every component, unrounded, even when it is
            // constrained or snapped.
            return t.startValue + t.changeValue * increments + t.changeValue * eased;
        }
    }

    internal sealed class ColorPlugin : TweenPlugin<Color, Color, ColorOptions>
    {
        internal static readonly ColorPlugin Instance = new ColorPlugin();
        internal override Color FromValue(TweenerCore<Color, Color, ColorOptions> t, Color value) { return value; }
        internal override Color Add(Color a, Color b) { return a + b; }
        internal override Color Sub(Color a, Color b) { return a - b; }
        internal override Color Evaluate(TweenerCore<Color, Color, ColorOptions> t, float eased, int increments)
        {
            Color v = t.startValue + t.changeValue * increments + t.changeValue * eased;
            if (t.plugOptions.alphaOnly)
            {
                Color cur = t.getter();
                cur.a = v.a;
                return cur;
            }
            return v;
        }
    }

    // Rotations as euler angles: Fast takes the shortest way per axis, FastBeyond360 spins the whole difference.
    internal sealed class EulerPlugin : TweenPlugin<Vector3, Vector3, QuaternionOptions>
    {
        internal static readonly EulerPlugin Instance = new EulerPlugin();
        internal override Vector3 FromValue(TweenerCore<Vector3, Vector3, QuaternionOptions> t, Vector3 value) { return value; }
        internal override Vector3 Add(Vector3 a, Vector3 b) { return a + b; }
        internal override Vector3 Sub(Vector3 a, Vector3 b) { return a - b; }
        internal override void Prepare(TweenerCore<Vector3, Vector3, QuaternionOptions> t)
        {
            RotateMode mode = t.plugOptions.rotateMode;
            if (t.isRelative || mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd
                || mode == RotateMode.FastBeyond360)
            {
                return;
            }
            Vector3 c = t.changeValue;
            t.changeValue = new Vector3(Wrap(c.x), Wrap(c.y), Wrap(c.z));
            t.endValue = t.startValue + t.changeValue;
        }

        static float Wrap(float d)
        {
            d %= 360f;
            if (d > 180f) d -= 360f;
            else if (d < -180f) d += 360f;
            return d;
        }

        internal override Vector3 Evaluate(TweenerCore<Vector3, Vector3, QuaternionOptions> t, float eased, int increments)
        {
            return t.startValue + t.changeValue * increments + t.changeValue * eased;
        }
    }
}
