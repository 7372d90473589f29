// Stand-in for UnityEngine.ParticleSystem and its modules, and ParticleSystemRenderer (Unity engine): nothing is drawn; the live particle count is computed from emission rate, bursts, Emit calls and lifetimes on the game clock.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        // Settings. Scene data is missing, so a blank system is short and not looping:
        // a placeholder that waits "until the particles end" finishes.
        float _duration = 1f;
        /// <summary>
        /// A new Unity system loops, with a duration and start lifetime of 5 seconds; here the
        /// duration and lifetime are 1 and looping is off.
        /// </summary>
        bool _loop;
        MinMaxCurve _startLifetime = 1f;
        MinMaxCurve _startSpeed = 5f;
        MinMaxCurve _startSize = 1f;
        MinMaxCurve _startRotation = 0f;
        MinMaxGradient _startColor = Color.white;
        int _maxParticles = 1000;
        bool _emissionEnabled = true;
        MinMaxCurve _rateOverTime = 10f;
        List<Burst> _bursts = new List<Burst>();
        float _shapeRadius = 1f;

        // State, on the system's own clock (game time, stopped while paused); a clone starts afresh.
        [NonSerialized] bool _playing;
        [NonSerialized] bool _paused;
        [NonSerialized] float _clockBase;
        [NonSerialized] float _clockAnchor;
        [NonSerialized] float _emitStart;
        [NonSerialized] float _emitStop = float.PositiveInfinity;
        [NonSerialized] float _clearedAt = float.NegativeInfinity;
        readonly List<KeyValuePair<float, float>> _emitted = new List<KeyValuePair<float, float>>(); // (birth, death) per emitted particle

        public bool playOnAwake { get; set; } = true;

        float Clock => _clockBase + (_playing && !_paused ? Time.time - _clockAnchor : 0f);

        void FreezeClock()
        {
            _clockBase = Clock;
            _clockAnchor = Time.time;
        }

        internal override void EngineOnEnable()
        {
            base.EngineOnEnable();
            if (playOnAwake && !_playing)
            {
                Play(false);
            }
        }

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);

        // Lifetime and emission end for the emission that started at _emitStart.
        float EmissionEnd => Math.Min(_emitStop, _loop ? float.PositiveInfinity : _emitStart + _duration);

        public int particleCount
        {
            get
            {
                var now = Clock;
                var lifetime = _startLifetime.constant;
                double count = 0;
                if (_emissionEnabled)
                {
                    // Continuous emission: everything born in the last `lifetime` seconds is alive.
                    var from = Math.Max(Math.Max(_emitStart, now - lifetime), _clearedAt);
                    var to = Math.Min(EmissionEnd, now);
                    if (to > from)
                    {
                        count += Math.Floor(_rateOverTime.constant * (to - from));
                    }
                    foreach (var burst in _bursts)
                    {
                        // Each burst is counted once, at its time after the emission start; in
                        // Unity a looping system fires its bursts again on every cycle of the
                        // duration.
                        var at = _emitStart + burst.time;
                        if (at <= now && at >= _clearedAt && at < EmissionEnd + 1e-4f && now < at + lifetime)
                        {
                            // Unity emits a random count between minCount and maxCount; this stub
                            // always counts minCount.
                            count += burst.minCount;
                        }
                    }
                }
                foreach (var p in _emitted)
                {
                    if (p.Key >= _clearedAt && p.Key <= now && now < p.Value)
                    {
                        count++;
                    }
                }
                return (int)Math.Min(count, _maxParticles);
            }
        }

        bool StillEmitting => _playing && Clock < EmissionEnd;

        public bool isPlaying => _playing && !_paused && (StillEmitting || particleCount > 0);
        public bool isPaused => _playing && _paused;
        public bool isStopped => !isPlaying && !isPaused;

        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            if (withChildren)
            {
                return GetComponentsInChildren<ParticleSystem>(true);
            }
            return new[] { this };
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (var system in Systems(withChildren))
            {
                system.PlayOne();
            }
        }

        void PlayOne()
        {
            if (_playing && _paused)
            {
                _clockAnchor = Time.time;
                _paused = false;
                return;
            }
            if (isPlaying && StillEmitting)
            {
                return;
            }
            FreezeClock();
            _playing = true;
            _paused = false;
            _emitStart = _clockBase;
            _emitStop = float.PositiveInfinity;
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
        }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (var system in Systems(withChildren))
            {
                system._emitStop = Math.Min(system._emitStop, system.Clock);
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear)
                {
                    system.ClearOne();
                }
            }
        }

        public void Pause()
        {
            foreach (var system in Systems(true))
            {
                if (system._playing)
                {
                    system.FreezeClock();
                    system._paused = true;
                }
            }
        }

        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool withChildren)
        {
            foreach (var system in Systems(withChildren))
            {
                system.ClearOne();
            }
        }

        void ClearOne()
        {
            _clearedAt = Clock;
            _emitted.Clear();
        }

        public bool IsAlive()
        {
            return IsAlive(true);
        }

        public bool IsAlive(bool withChildren)
        {
            foreach (var system in Systems(withChildren))
            {
                if (system.StillEmitting || system.particleCount > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Runs the system forward by t seconds, then leaves it paused, as Unity does.</summary>
        public void Simulate(float t, bool withChildren, bool restart)
        {
            foreach (var system in Systems(withChildren))
            {
                if (restart || !system._playing)
                {
                    system._playing = false;
                    system._clockBase = 0;
                    system._clearedAt = float.NegativeInfinity;
                    system._emitted.Clear();
                    system.PlayOne();
                }
                system.FreezeClock();
                system._clockBase += t;
                system._paused = true;
            }
        }

        public void Emit(int count)
        {
            Emit(new EmitParams(), count);
        }

        public void Emit(EmitParams emitParams, int count)
        {
            var now = Clock;
            // Of the EmitParams, only startLifetime is used here; Unity also applies the position,
            // velocity, size, colour and rotation given.
            var lifetime = emitParams.startLifetimeSet ? emitParams.startLifetime : _startLifetime.constant;
            for (var i = 0; i < count && _emitted.Count < _maxParticles; i++)
            {
                _emitted.Add(new KeyValuePair<float, float>(now, now + lifetime));
            }
            _emitted.RemoveAll(p => p.Value <= now);
            if (!_playing)
            {
                // Emitting runs the clock without starting the emission.
                FreezeClock();
                _playing = true;
                _paused = false;
                _emitStart = _clockBase;
                _emitStop = _clockBase;
            }
        }

        public struct EmitParams
        {
            float _startLifetime;

            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public Vector3 rotation3D { get; set; }
            public float startSize { get; set; }
            public Color32 startColor { get; set; }
            public bool applyShapeToPosition { get; set; }

            public float startLifetime
            {
                get { return _startLifetime; }
                set { _startLifetime = value; startLifetimeSet = true; }
            }

            internal bool startLifetimeSet { get; private set; }
        }

        public struct Burst
        {
            public Burst(float time, short count)
            {
                this.time = time;
                minCount = count;
                maxCount = count;
            }

            public float time { get; set; }
            public short minCount { get; set; }
            public short maxCount { get; set; }
        }

        /// <summary>
        /// Unity's MinMaxCurve can also be a curve or a random range between two values; this stub
        /// holds only a constant, and that constant is all particleCount and Emit read.
        /// </summary>
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public float constant { get; set; }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        /// <summary>
        /// Unity's MinMaxGradient can also be a gradient or a random pick between two colours; this
        /// stub holds one colour only.
        /// </summary>
        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color)
            {
                this.color = color;
            }

            public Color color { get; set; }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }
        }

        public struct MainModule
        {
            readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public float duration { get { return _system._duration; } set { _system._duration = value; } }
            public bool loop { get { return _system._loop; } set { _system._loop = value; } }
            public MinMaxCurve startLifetime { get { return _system._startLifetime; } set { _system._startLifetime = value; } }
            public MinMaxCurve startSpeed { get { return _system._startSpeed; } set { _system._startSpeed = value; } }
            public MinMaxCurve startSize { get { return _system._startSize; } set { _system._startSize = value; } }
            public MinMaxCurve startRotation { get { return _system._startRotation; } set { _system._startRotation = value; } }
            public MinMaxGradient startColor { get { return _system._startColor; } set { _system._startColor = value; } }
            public int maxParticles { get { return _system._maxParticles; } set { _system._maxParticles = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem _system;

            internal EmissionModule(ParticleSystem system)
            {
                _system = system;
            }

            public bool enabled { get { return _system._emissionEnabled; } set { _system._emissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return _system._rateOverTime; } set { _system._rateOverTime = value; } }
            public int burstCount => _system._bursts.Count;

            public int GetBursts(Burst[] bursts)
            {
                var n = Math.Min(bursts.Length, _system._bursts.Count);
                for (var i = 0; i < n; i++)
                {
                    bursts[i] = _system._bursts[i];
                }
                return n;
            }

            public void SetBursts(Burst[] bursts)
            {
                _system._bursts.Clear();
                _system._bursts.AddRange(bursts);
            }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem _system;

            internal ShapeModule(ParticleSystem system)
            {
                _system = system;
            }

            public float radius { get { return _system._shapeRadius; } set { _system._shapeRadius = value; } }
        }
    }
}
