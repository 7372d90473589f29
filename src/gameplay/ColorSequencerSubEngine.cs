/*
 * Manages two kinds of effect on bubbles: spinning sequencer indicators, and pooled transition
 * effects that show a bubble's old color. Awake gives each BubbleColor its own copy of the
 * transition material, one normal and one floaty. PlayTransition spawns an effect under the
 * bubble, picks the floaty material when the bubble's grid node has anti-gravity data, and queues
 * the effect. A single coroutine returns all queued effects to the pool once the longest pending
 * wait has passed. Update spins every live indicator.
 */
using System.Collections.Generic;
using Alsanor.Signals;

using UnityEngine;

namespace fenlevio.gameplay
{
	using config;
	using foundation;
	
	public class ColorSequencerSubEngine : BaseHexGridEngine, IColorSequencerSubEngine
	{
		public ColorSequencerIndicatorBehaviour prefab;
		public ColorSequenceTransitionEffectPool transitionEffectPool;
		public const float TRANSITION_BASE_DELAY_IN_SECONDS = 0.3f;
		public const float TRANSITION_DURATION_IN_SECONDS = 0.3f;
		public const float TRANSITION_STAGGER_DELAY_IN_SECONDS = 0.1f;
		private static readonly Vector3 INDICATOR_ROTATION_PER_SECOND = Vector3.forward * 72;

		public BubbleColorTextureMap transitionTextures;
		public BubbleColorTextureMap floatyTransitionTextures;
		public Material transitionMaterial;
		public Dictionary<BubbleColor, Material> transitionMaterials = new Dictionary<BubbleColor, Material>();
		public Dictionary<BubbleColor, Material> floatyTransitionMaterials = new Dictionary<BubbleColor, Material>();

		private Coroutine _despawnQueueRoutine;
		private float _despawnQueueTimeRemaining;
		private readonly List<ColorSequencerIndicatorBehaviour> _liveIndicators = new List<ColorSequencerIndicatorBehaviour>();
		private readonly List<ColorSequencerTransitionEffectBehaviour> _transitionsToDespawn = new List<ColorSequencerTransitionEffectBehaviour>();

		protected void Awake()
		{
			// Each color gets its own material copy, so setting mainTexture does not change the
			// shared transitionMaterial.
			foreach (BubbleColor value in EnumUtils.GetValues<BubbleColor>())
            {
                var newMat = new Material(transitionMaterial);
                newMat.mainTexture = transitionTextures.GetTextureForColor(value);
                transitionMaterials[value] = newMat;

                var floatyMat = new Material(transitionMaterial);
                floatyMat.mainTexture = floatyTransitionTextures.GetTextureForColor(value);
                floatyTransitionMaterials[value] = floatyMat;
            }
		}
			
		public void BuildIndicator(BubbleBehaviour host)
		{
			ColorSequencerIndicatorBehaviour newIndicator = Instantiate(prefab, host.transform);
			host.colorSequencerIndicator = newIndicator;
			newIndicator.transform.position = host.transform.position;

			_liveIndicators.Add(newIndicator);
		}

		public void RemoveIndicator(BubbleBehaviour host)
		{
			var indicator = host.colorSequencerIndicator;
			host.colorSequencerIndicator = null;

			_liveIndicators.Remove(indicator);
			// The indicator is deactivated rather than destroyed and is no longer rotated by
			// Update.
			indicator.gameObject.SetActive(false);
		}


		public void PlayTransition(BubbleData bubble, BubbleColor oldColor, float delay)
		{
			var host = GetBehaviourFromData<BubbleBehaviour>(bubble);

			ColorSequencerTransitionEffectBehaviour newEffect = transitionEffectPool.Spawn(host.transform);
			newEffect.appearance.material = bubble.GridNodeData.antiGravityData == null
                ? transitionMaterials[oldColor]
                : floatyTransitionMaterials[oldColor];
			newEffect.transform.position = host.transform.position;
			newEffect.transform.rotation = host.transform.rotation;

			host.colorSequencerTransitions.Add(newEffect);

			newEffect.RunTransition(delay);

			_transitionsToDespawn.Add(newEffect);
			// For example, a delay of 0.2 keeps the effect for at least 0.5 seconds.
			DespawnTransitionsAfterAtLeastSeconds(delay + TRANSITION_DURATION_IN_SECONDS);
		}

		public void RemoveTransitions(BubbleBehaviour bubble)
		{
			for(var i = 0; i < bubble.colorSequencerTransitions.Count; ++i) {
				var transition = bubble.colorSequencerTransitions[i];
				// Effects are reparented to the engine before being deactivated. They stay in the
				// despawn queue, so the pool still reclaims them later.
				transition.transform.parent = transform;
				transition.gameObject.SetActive (false);

			}
			bubble.colorSequencerTransitions.Clear();
		}

		private void DespawnTransitionsAfterAtLeastSeconds(float seconds)
		{
			// The timer is only ever extended. If 0.4 seconds remain, a request for 0.6 raises it
			// to 0.6, while a request for 0.3 leaves it at 0.4. Every queued effect is despawned
			// together when the timer runs out.
			_despawnQueueTimeRemaining = Mathf.Max(_despawnQueueTimeRemaining, seconds);
			if (_despawnQueueRoutine == null) {
				_despawnQueueRoutine = StartCoroutine(DespawnAfterSecondsRoutine());
			}
		}

		private System.Collections.IEnumerator DespawnAfterSecondsRoutine()
		{
			// Counts down by frame time. The wait can be extended while it runs, because later
			// requests update the same field.
			while(_despawnQueueTimeRemaining > 0) {
				_despawnQueueTimeRemaining -= Time.deltaTime;
				yield return null;
			}

			for(var i = 0; i < _transitionsToDespawn.Count; ++i) {
				var transition = _transitionsToDespawn[i];
				transitionEffectPool.Despawn(transition);	
			}
			_transitionsToDespawn.Clear();

			// Clearing the handle lets the next request start a fresh coroutine.
			_despawnQueueRoutine = null;
		}

		protected void Update()
		{
			// 72 degrees per second around the z axis, which is one full turn every 5 seconds.
			Vector3 rotationAmount = INDICATOR_ROTATION_PER_SECOND * Time.deltaTime;

			for (var i = 0; i < _liveIndicators.Count; ++i) {
				var indicator = _liveIndicators[i];
				indicator.OptimizedUpdate(rotationAmount);
			}
		}
	}
}
