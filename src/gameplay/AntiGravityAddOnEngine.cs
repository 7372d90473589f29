/*
 * Creates and drives the visual add-ons that sit on grid nodes, and plays their pooled flash and
 * pop effects. Start builds one wobble material per bubble colour. Create sets an add-on up on its
 * grid node, gives it the material for that node's bubble colour and hides the bubble underneath.
 * While an add-on is live, its colour changes swap the material, its sparkles play particles, and
 * this engine's Update ticks it. RegisterTopOfScreen must be called before Create so each add-on
 * receives the screen-top transform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class AntiGravityAddOnEngine : BaseHexGridEngine, IAntiGravityAddOnEngine
	{
		public AntiGravityAddOnFlashEffectPool flashEffectPool;
		public AntiGravityAddOnPopEffectPool antiGravityAddOnPopEffectPool;
		public AntiGravityAddOnEffectParticleSystems particleSystems;
		public AntiGravityAddOnBehaviour prefab;
		public BubbleColorTextureMap textureConfig;
		public Material wobbleMaterial;
		public Signal AntiGravityAddOnDestroyedSignal { get; private set; }
		private Transform _screenTop;
		private readonly List<AntiGravityAddOnBehaviour> _liveAddOnBehaviours = new List<AntiGravityAddOnBehaviour>();
		/// <summary>
		/// Filled in Start and indexed by HandleColorUpdate, so a colour update that arrives before
		/// Start runs would throw on the missing key.
		/// </summary>
		readonly Dictionary<BubbleColor, Material> _materialMap = new Dictionary<BubbleColor, Material>(EnumUtils.GetValues<BubbleColor>().Count);
		public AntiGravityAddOnEngine()
		{
			AntiGravityAddOnDestroyedSignal = new Signal();
		}

		protected void Start()
		{
			foreach (BubbleColor color in EnumUtils.GetValues<BubbleColor>())
			{
				// Each colour gets its own copy of wobbleMaterial, so setting its texture leaves
				// the shared material unchanged.
				_materialMap[color] = new Material(wobbleMaterial) {mainTexture = textureConfig.GetTextureForColor(color)};
			}
		}

		public void Create(AntiGravityAddOnData antiGravity)
		{
			// This check only logs: creation goes on and Setup receives a null screen top.
			if (_screenTop == null)
			{
				SBDebug.LogError("Must call RegisterTopOfScreen on AntiGravityEngine");
			}

            var gridNode = BaseEngine.GetBehaviourFromData<GridNodeBehaviour>(antiGravity.gridNode);
			var addOnBehaviour = Instantiate(prefab, gridNode.transform);
			BaseEngine.AttachBehaviourToData(antiGravity, addOnBehaviour);
			addOnBehaviour.Setup(_screenTop, gridNode);
			// Applies the bubble's current colour at once, before the listener for later colour
			// changes is added.
			HandleColorUpdate(gridNode.data.BubbleData.color, addOnBehaviour);
			addOnBehaviour.SparkleSignal.AddListener(HandleSparkle);
			addOnBehaviour.UpdateColorSignal.AddListener(HandleColorUpdate);
			
			// The bubble's own appearance is hidden so only the add-on shows on that node.
			BaseEngine.GetBehaviourFromData<BubbleBehaviour>(gridNode.data.BubbleData).HideAppearance();
			_liveAddOnBehaviours.Add(addOnBehaviour);
		}

		public void Destroy(AntiGravityAddOnData antiGravity)
		{
			var addOnBehaviour = BaseEngine.GetBehaviourFromData<AntiGravityAddOnBehaviour>(antiGravity);
			addOnBehaviour.SparkleSignal.RemoveListener(HandleSparkle);
			addOnBehaviour.UpdateColorSignal.RemoveListener(HandleColorUpdate);
			// Leaving the list stops Update from ticking this add-on; its object is deactivated
			// rather than destroyed.
			_liveAddOnBehaviours.Remove(addOnBehaviour);
			addOnBehaviour.DeactivateGameObject();
		}

		void HandleColorUpdate(BubbleColor color, AntiGravityAddOnBehaviour addOn)
		{
			addOn.appearance.material = _materialMap[color];
		}

		void HandleSparkle(Vector3 position)
		{
			particleSystems.PlaySparkle(position);
		}

		public void RegisterTopOfScreen(Transform screenTop)
		{
			_screenTop = screenTop;
		}

		public Coroutine StartFlashAnimation(BubbleColor color, Vector2 position)
		{
			return StartCoroutine(FlashAntiGravityAddOnAnimation(color, position));
		}

		private IEnumerator FlashAntiGravityAddOnAnimation(BubbleColor color, Vector2 position)
		{
			var flashBehaviour = flashEffectPool.Spawn(transform);
			flashBehaviour.transform.position = position;
			// The flash goes back to the pool only after its effect coroutine ends.
			yield return flashBehaviour.StartEffectAnimation(color);
			flashEffectPool.Despawn(flashBehaviour);
		}

		public Coroutine StartPopAnimation(BubbleColor color, Vector2 position, float delay)
		{
			return StartCoroutine(PopAntiGravityAddOnAnimation(color, position, delay));
		}

		private IEnumerator PopAntiGravityAddOnAnimation(BubbleColor color, Vector2 position, float delay)
		{
			var popBehaviour = antiGravityAddOnPopEffectPool.Spawn(transform);
			popBehaviour.transform.position = position;
			yield return popBehaviour.StartPopAnimation(color, delay);
			// Fires only once the pop animation, including its delay, has finished, and before the
			// particles play and the pop is despawned.
			AntiGravityAddOnDestroyedSignal.Dispatch();
			particleSystems.PlayPopParticles(color, position);
			antiGravityAddOnPopEffectPool.Despawn(popBehaviour);
		}

		public void Update()
		{
			// Add-ons are ticked from this one Update through ManualUpdate, in the order they were
			// created.
			for (int i = 0; i < _liveAddOnBehaviours.Count; i++)
			{
				_liveAddOnBehaviours[i].ManualUpdate();
			}
		}
	}
}
