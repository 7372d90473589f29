// Stand-in for UnityEngine.Mathf and UnityEngine.Random (Unity engine): float math helpers and a seeded random source.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Infinity = float.PositiveInfinity;
        public const float NegativeInfinity = float.NegativeInfinity;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public static readonly float Epsilon = float.Epsilon;

        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Tan(float f) => (float)Math.Tan(f);
        public static float Asin(float f) => (float)Math.Asin(f);
        public static float Acos(float f) => (float)Math.Acos(f);
        public static float Atan(float f) => (float)Math.Atan(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int v) => Math.Abs(v);
        public static float Min(float a, float b) => a < b ? a : b;
        public static float Min(params float[] v) { if (v.Length == 0) return 0; var m = v[0]; foreach (var f in v) if (f < m) m = f; return m; }
        public static int Min(int a, int b) => a < b ? a : b;
        public static int Min(params int[] v) { if (v.Length == 0) return 0; var m = v[0]; foreach (var f in v) if (f < m) m = f; return m; }
        public static float Max(float a, float b) => a > b ? a : b;
        public static float Max(params float[] v) { if (v.Length == 0) return 0; var m = v[0]; foreach (var f in v) if (f > m) m = f; return m; }
        public static int Max(int a, int b) => a > b ? a : b;
        public static int Max(params int[] v) { if (v.Length == 0) return 0; var m = v[0]; foreach (var f in v) if (f > m) m = f; return m; }
        public static float Pow(float f, float p) => (float)Math.Pow(f, p);
        public static float Exp(float p) => (float)Math.Exp(p);
        public static float Log(float f, float p) => (float)Math.Log(f, p);
        public static float Log(float f) => (float)Math.Log(f);
        public static float Log10(float f) => (float)Math.Log10(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        public static float Floor(float f) => (float)Math.Floor(f);
        public static float Round(float f) => (float)Math.Round(f, MidpointRounding.ToEven);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
        public static float Sign(float f) => f >= 0f ? 1f : -1f;
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => v < 0 ? 0 : v > 1 ? 1 : v;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;
        public static float LerpAngle(float a, float b, float t) { var d = Repeat(b - a, 360); if (d > 180) d -= 360; return a + d * Clamp01(t); }
        public static float InverseLerp(float a, float b, float v) => a != b ? Clamp01((v - a) / (b - a)) : 0f;
        public static float MoveTowards(float c, float t, float d) => Math.Abs(t - c) <= d ? t : c + Sign(t - c) * d;
        public static float SmoothStep(float from, float to, float t) { t = Clamp01(t); t = -2f * t * t * t + 3f * t * t; return to * t + from * (1f - t); }
        public static float Repeat(float t, float len) => Clamp(t - Floor(t / len) * len, 0, len);
        public static float PingPong(float t, float len) { t = Repeat(t, len * 2f); return len - Abs(t - len); }
        public static float DeltaAngle(float c, float t) { var d = Repeat(t - c, 360f); if (d > 180f) d -= 360f; return d; }
        public static bool Approximately(float a, float b) => Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);
        public static float SmoothDamp(float c, float t, ref float v, float st, float ms = Infinity) => SmoothDamp(c, t, ref v, st, ms, Time.deltaTime);
        public static float SmoothDamp(float c, float t, ref float v, float st, float ms, float dt)
        {
            st = Math.Max(0.0001f, st); var omega = 2f / st; var x = omega * dt;
            var exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            var change = c - t; var orig = t; var maxChange = ms * st;
            change = Clamp(change, -maxChange, maxChange); t = c - change;
            var temp = (v + omega * change) * dt; v = (v - omega * temp) * exp;
            var r = t + (change + temp) * exp;
            if (orig - c > 0f == r > orig) { r = orig; v = (r - orig) / dt; }
            return r;
        }
    }

    public static class Random
    {
        [Serializable]
        public struct State { internal int seed; internal long draws; }
        /// <summary>
        /// The source starts from a fixed seed of 0, so every run gives the same sequence unless
        /// InitState or state is used. Unity seeds its generator differently on each start.
        /// </summary>
        static System.Random rng = new System.Random(0);
        static State st;

        public static void InitState(int seed) { rng = new System.Random(seed); st = new State { seed = seed }; }
        public static State state
        {
            get { return st; }
            set { st = value; rng = new System.Random(value.seed); for (long i = 0; i < value.draws; i++) rng.Next(); }
        }
        static double Next() { st.draws++; return rng.NextDouble(); }
        /// <summary>
        /// NextDouble is below 1, so value never returns 1, while Unity's range is inclusive of 1.
        /// </summary>
        public static float value => (float)Next();
        /// <summary>
        /// For the same reason, max is never returned here. Unity includes max in the float
        /// overload.
        /// </summary>
        public static float Range(float min, float max) => min + (max - min) * (float)Next();
        public static int Range(int min, int max) { if (max <= min) return min; return min + (int)(Next() * (max - min)); }
        public static Vector2 insideUnitCircle { get { var a = (float)Next() * 2 * Mathf.PI; var r = Mathf.Sqrt((float)Next()); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); } }
        public static Vector3 onUnitSphere { get { var z = (float)Next() * 2 - 1; var a = (float)Next() * 2 * Mathf.PI; var r = Mathf.Sqrt(1 - z * z); return new Vector3(r * Mathf.Cos(a), r * Mathf.Sin(a), z); } }
        public static Vector3 insideUnitSphere => onUnitSphere * Mathf.Pow((float)Next(), 1f / 3f);
    }
}
