// Stand-in for UnityEngine.AnimationCurve, Keyframe, Gradient, GradientColorKey and GradientAlphaKey (Unity engine): real curve (Hermite) and gradient evaluation.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = 0;
            outTangent = 0;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        Keyframe[] _keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public AnimationCurve() : this(new Keyframe[0])
        {
        }

        /// <summary>The keys, sorted by time.</summary>
        public Keyframe[] keys
        {
            get { return (Keyframe[])_keys.Clone(); }
            set
            {
                _keys = (Keyframe[])(value ?? new Keyframe[0]).Clone();
                Array.Sort(_keys, (a, b) => a.time.CompareTo(b.time));
            }
        }

        public int length => _keys.Length;

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd)
            {
                return new AnimationCurve(new Keyframe(timeStart, valueStart));
            }
            var slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, slope), new Keyframe(timeEnd, valueEnd, slope, 0));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd)
            {
                return new AnimationCurve(new Keyframe(timeStart, valueStart));
            }
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, 0), new Keyframe(timeEnd, valueEnd, 0, 0));
        }

        /// <summary>The value at time: cubic Hermite between the keys around it; clamped outside them; 0 with no keys.</summary>
        public float Evaluate(float time)
        {
            if (_keys.Length == 0)
            {
                return 0;
            }
            // Unity follows the curve's preWrapMode and postWrapMode, which can loop or ping-pong;
            // this stub has no wrap modes and always holds the end key's value outside the keys.
            if (time <= _keys[0].time)
            {
                return _keys[0].value;
            }
            var last = _keys[_keys.Length - 1];
            if (time >= last.time)
            {
                return last.value;
            }
            var i = 1;
            while (_keys[i].time < time)
            {
                i++;
            }
            var a = _keys[i - 1];
            var b = _keys[i];
            var dt = b.time - a.time;
            if (dt <= 0)
            {
                return b.value;
            }
            // An infinite tangent is a step.
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent))
            {
                return a.value;
            }
            var t = (time - a.time) / dt;
            var t2 = t * t;
            var t3 = t2 * t;
            var h00 = 2 * t3 - 3 * t2 + 1;
            var h10 = t3 - 2 * t2 + t;
            var h01 = -2 * t3 + 3 * t2;
            var h11 = t3 - t2;
            return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
        }
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        GradientColorKey[] _colorKeys = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
        GradientAlphaKey[] _alphaKeys = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };

        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])_colorKeys.Clone(); }
            set { _colorKeys = (GradientColorKey[])value.Clone(); Array.Sort(_colorKeys, (a, b) => a.time.CompareTo(b.time)); }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get { return (GradientAlphaKey[])_alphaKeys.Clone(); }
            set { _alphaKeys = (GradientAlphaKey[])value.Clone(); Array.Sort(_alphaKeys, (a, b) => a.time.CompareTo(b.time)); }
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        /// <summary>The colour at time (0..1), blending linearly between the keys around it.</summary>
        public Color Evaluate(float time)
        {
            // Unity's Gradient also has a Fixed mode that steps from key to key without blending;
            // this stub has no mode and always blends linearly.
            var color = Color.white;
            if (_colorKeys.Length > 0)
            {
                var k = Blend(_colorKeys.Length, i => _colorKeys[i].time, time, out var j, out var t);
                var a = _colorKeys[j].color;
                var b = _colorKeys[k].color;
                color = new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, 1);
            }
            var alpha = 1f;
            if (_alphaKeys.Length > 0)
            {
                var k = Blend(_alphaKeys.Length, i => _alphaKeys[i].time, time, out var j, out var t);
                alpha = _alphaKeys[j].alpha + (_alphaKeys[k].alpha - _alphaKeys[j].alpha) * t;
            }
            color.a = alpha;
            return color;
        }

        // The keys j and k (returned) around time, and how far between them (t).
        static int Blend(int count, Func<int, float> timeOf, float time, out int j, out float t)
        {
            t = 0;
            if (time <= timeOf(0))
            {
                j = 0;
                return 0;
            }
            for (var k = 1; k < count; k++)
            {
                if (time <= timeOf(k))
                {
                    j = k - 1;
                    var span = timeOf(k) - timeOf(j);
                    t = span > 0 ? (time - timeOf(j)) / span : 1;
                    return k;
                }
            }
            j = count - 1;
            return count - 1;
        }
    }
}
