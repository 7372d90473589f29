// Stand-in for UnityEngine.Animator, AnimatorStateInfo, RuntimeAnimatorController, AnimatorOverrideController, StateMachineBehaviour, Animation and AnimationClip (Unity engine): no controller data exists here, so states are names with a clock; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public AnimationClip()
        {
            name = "";
        }

        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController()
        {
            name = "";
        }
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> _overrides = new Dictionary<string, AnimationClip>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>The clip that replaces the controller's clip of this name (null if none).</summary>
        public AnimationClip this[string name]
        {
            get { AnimationClip clip; return _overrides.TryGetValue(name, out clip) ? clip : null; }
            set { _overrides[name] = value; }
        }
    }

    /// <summary>A script on an animator state; the blank controllers here have no states to put one on.</summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(float length, float normalizedTime)
        {
            this.length = length;
            this.normalizedTime = normalizedTime;
        }

        public float length { get; }
        /// <summary>Loops counted in the integer part, progress in the fraction.</summary>
        public float normalizedTime { get; }
    }

    public class Animator : Behaviour
    {
        // A state without a clip lasts one second, as in Unity.
        const float EmptyStateLength = 1f;

        readonly HashSet<string> _triggers = new HashSet<string>();
        [System.NonSerialized] string _state = "";
        [System.NonSerialized] float _stateStart;
        [System.NonSerialized] bool _stopped;
        [System.NonSerialized] float _stoppedAt;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;

        internal override void EngineOnEnable()
        {
            base.EngineOnEnable();
            // Enabling starts the default state afresh.
            EnterState(_state);
        }

        void EnterState(string state)
        {
            _state = state ?? "";
            _stateStart = Time.time;
            _stopped = false;
        }

        public void Play(string stateName)
        {
            EnterState(stateName);
        }

        public void StopPlayback()
        {
            if (!_stopped)
            {
                _stopped = true;
                _stoppedAt = Time.time;
            }
        }

        public void SetTrigger(string name)
        {
            _triggers.Add(name);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            var now = _stopped ? _stoppedAt : Time.time;
            return new AnimatorStateInfo(EmptyStateLength, (now - _stateStart) * speed / EmptyStateLength);
        }

        /// <summary>The first state script of type T; the blank controllers here have none.</summary>
        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            return null;
        }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> _clips = new Dictionary<string, AnimationClip>();

        public void AddClip(AnimationClip clip, string newName)
        {
            _clips[newName] = clip;
        }

        /// <summary>Plays the clip of this name; false if this component has no such clip.</summary>
        public bool Play(string animation)
        {
            AnimationClip clip;
            if (!_clips.TryGetValue(animation, out clip)) return false;
            _playingUntil = Time.time + clip.length;
            return true;
        }

        float _playingUntil = float.NegativeInfinity;

        /// <summary>True while the clip last played has not run its length.</summary>
        public bool isPlaying => Time.time < _playingUntil;
    }
}
