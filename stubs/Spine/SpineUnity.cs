// Stand-in for spine-unity (namespace Spine.Unity): SkeletonDataAsset, SkeletonRenderer, SkeletonAnimation and
// SkeletonGraphic as components holding a skeleton and an animation state; the states advance on the player loop.
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public interface ISkeletonComponent
    {
        SkeletonDataAsset SkeletonDataAsset { get; }
        Skeleton Skeleton { get; }
    }

    public interface IAnimationStateComponent
    {
        AnimationState AnimationState { get; }
    }

    public class SkeletonDataAsset : ScriptableObject
    {
        public float defaultMix;
        public float scale = 0.01f;
        SkeletonData _skeletonData;
        AnimationStateData _stateData;

        public SkeletonData GetSkeletonData(bool quiet)
        {
            // Builds an empty skeleton data named after the asset and ignores quiet. spine-unity
            // reads the skeleton and atlas files, whereas here animations only come into being as
            // their names are first played.
            if (_skeletonData == null) _skeletonData = new SkeletonData { Name = name };
            return _skeletonData;
        }

        public AnimationStateData GetAnimationStateData()
        {
            // Sets only DefaultMix. spine-unity also adds the asset's per-pair mixes.
            if (_stateData == null) _stateData = new AnimationStateData(GetSkeletonData(true)) { DefaultMix = defaultMix };
            return _stateData;
        }

        public void Clear()
        {
            _skeletonData = null;
            _stateData = null;
        }
    }

    // Advances the animation states of live skeleton components once per frame (after Update messages).
    internal static class SkeletonUpdater
    {
        static readonly List<ISkeletonUpdatable> Components = new List<ISkeletonUpdatable>();
        static bool _hooked;
        static int _frame;

        internal static void Register(ISkeletonUpdatable component)
        {
            if (!_hooked)
            {
                _hooked = true;
                PlayerLoop.updateHooks += Update;
                PlayerLoop.resetHooks += () => Components.Clear();
            }
            if (!Components.Contains(component)) Components.Add(component);
        }

        static void Update()
        {
            _frame++;
            foreach (var c in Components.ToArray())
            {
                var behaviour = c as Behaviour;
                if (behaviour == null)
                {
                    Components.Remove(c);
                    continue;
                }
                if (!behaviour.isActiveAndEnabled) continue;
                c.Tick(_frame);
            }
        }
    }

    internal interface ISkeletonUpdatable
    {
        void Tick(int frame);
    }

    public class SkeletonRenderer : MonoBehaviour, ISkeletonComponent
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName = "default";
        public bool initialFlipX;
        public bool initialFlipY;
        [System.NonSerialized] public bool valid;
        [System.NonSerialized] public Skeleton skeleton;

        public SkeletonDataAsset SkeletonDataAsset { get { return skeletonDataAsset; } }

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        public virtual void ClearState()
        {
            valid = false;
            skeleton = null;
        }

        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            ClearState();
            SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : new SkeletonData();
            // Builds no mesh or renderer; only the skeleton model exists.
            skeleton = new Skeleton(data) { FlipX = initialFlipX, FlipY = initialFlipY };
            if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default" && data.FindSkin(initialSkinName) != null)
            {
                skeleton.SetSkin(initialSkinName);
            }
            valid = true;
        }

        protected virtual void Awake()
        {
            Initialize(false);
        }
    }

    public class SkeletonAnimation : SkeletonRenderer, IAnimationStateComponent, ISkeletonUpdatable
    {
        // Customised in this project: when set, skeletons advance every other frame with twice the time.
        public static bool halfFpsAnimations;

        [System.NonSerialized] public AnimationState state;
        public bool loop;
        public float timeScale = 1f;
        [SerializeField] protected string _animationName;
        bool _unscaledTime;
        float _pendingDelta;

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        public string AnimationName
        {
            get
            {
                if (!valid) return _animationName;
                TrackEntry entry = state.GetCurrent(0);
                return entry == null ? null : entry.Animation.Name;
            }
            set
            {
                _animationName = value;
                if (!valid) return;
                if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
                else state.SetAnimation(0, value, loop);
            }
        }

        // Customised in this project: true makes the skeleton advance with unscaled time.
        public void SetUpdate(bool unscaledTime)
        {
            _unscaledTime = unscaledTime;
        }

        public override void ClearState()
        {
            base.ClearState();
            if (state != null) state.ClearTracks();
        }

        public override void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            base.Initialize(overwrite);
            if (!valid) return;
            AnimationStateData stateData = skeletonDataAsset != null
                ? skeletonDataAsset.GetAnimationStateData()
                : new AnimationStateData(skeleton.Data);
            state = new AnimationState(stateData);
            SkeletonUpdater.Register(this);
            if (!string.IsNullOrEmpty(_animationName)) state.SetAnimation(0, _animationName, loop);
        }

        public void Update(float deltaTime)
        {
            if (!valid) return;
            deltaTime *= timeScale;
            skeleton.Update(deltaTime);
            state.Update(deltaTime);
            state.Apply(skeleton);
        }

        void ISkeletonUpdatable.Tick(int frame)
        {
            // Runs from SkeletonUpdater, not from Unity's per-frame Update message as in
            // spine-unity. With halfFpsAnimations, an odd frame only adds to _pendingDelta, and
            // the next even frame advances by both frames' time.
            _pendingDelta += _unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            if (halfFpsAnimations && (frame % 2) == 1) return;
            float d = _pendingDelta;
            _pendingDelta = 0f;
            Update(d);
        }
    }

    // In spine-unity a UI graphic; here a component with the same skeleton and animation state.
    public class SkeletonGraphic : MonoBehaviour, ISkeletonComponent, IAnimationStateComponent, ISkeletonUpdatable
    {
        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName = "default";
        public string startingAnimation;
        public bool startingLoop;
        public float timeScale = 1f;
        public bool freeze;
        public bool unscaledTime;
        [System.NonSerialized] Skeleton _skeleton;
        [System.NonSerialized] AnimationState _state;

        public SkeletonDataAsset SkeletonDataAsset { get { return skeletonDataAsset; } }

        public bool IsValid { get { return _skeleton != null; } }

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return _skeleton;
            }
        }

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return _state;
            }
        }

        public void Clear()
        {
            _skeleton = null;
            _state = null;
        }

        public void Initialize(bool overwrite)
        {
            if (IsValid && !overwrite) return;
            SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(false) : new SkeletonData();
            _skeleton = new Skeleton(data);
            if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default" && data.FindSkin(initialSkinName) != null)
            {
                _skeleton.SetSkin(initialSkinName);
            }
            _state = new AnimationState(skeletonDataAsset != null ? skeletonDataAsset.GetAnimationStateData() : new AnimationStateData(data));
            SkeletonUpdater.Register(this);
            if (!string.IsNullOrEmpty(startingAnimation)) _state.SetAnimation(0, startingAnimation, startingLoop);
        }

        protected virtual void Awake()
        {
            Initialize(false);
        }

        public virtual void Update(float deltaTime)
        {
            if (!IsValid || freeze) return;
            deltaTime *= timeScale;
            _skeleton.Update(deltaTime);
            _state.Update(deltaTime);
            _state.Apply(_skeleton);
        }

        void ISkeletonUpdatable.Tick(int frame)
        {
            Update(unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
        }
    }
}

namespace Spine.Unity.Modules
{
    // Stand-in for spine-unity's modules namespace: per-slot material overrides, kept as data.
    public class SkeletonRendererCustomMaterials : MonoBehaviour
    {
        public SkeletonRenderer skeletonRenderer;
    }
}
