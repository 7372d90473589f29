/*
 * Spawns color portals from creation records and forwards each portal's bubble-entered signal as
 * BubbleColoredByPortalSignal, after playing a splash particle and sound at the bubble. Portals
 * are kept ordered from highest to lowest lower edge, so the lowest portal is always last. Each
 * frame the engine destroys at most that last portal, and only once its edge drops below the level
 * bottom plus an offset. SetLevelBottomTransform must be called before Update runs with any portal
 * present.
 */
using System.Collections.Generic;
using Alsanor.Signals;

using UnityEngine;

namespace fenlevio.gameplay
{
	using config;
	using foundation;
	public class ColorPortalEngine : BaseHexGridEngine, IColorPortalEngine
	{
		public struct ColorPortalCreationVo
		{
			public ColorPortalData data;
			public Vec2 pos;
			public Vec2 scale;
			public Quat rot;
		}

		public ColorPortalBehaviour prefab;
		public ParticleSystem changeColorParticleSystem;

		private Transform _levelBottomTransform;
		private const float DESTRUCTION_THRESHOLD_OFFSET = 1.6f;

		private readonly List<ColorPortalBehaviour> _colorPortals = new List<ColorPortalBehaviour>();

		public ColorPortalEngine()
		{
			BubbleColoredByPortalSignal = new Signal<BubbleData, BubbleColor>();
		}

		#region Signals

		public Signal<BubbleData, BubbleColor> BubbleColoredByPortalSignal { get; private set; }

		#endregion

		public void CreateColorPortal(ColorPortalCreationVo creationVo)
		{
			ColorPortalBehaviour newBehaviour = Instantiate(prefab, this.transform);

			AttachBehaviourToData(creationVo.data, newBehaviour);

			newBehaviour.transform.localPosition = creationVo.pos.ToVector3();
			newBehaviour.transform.localScale = creationVo.scale.ToScaleVector3();
			newBehaviour.transform.localRotation = creationVo.rot.ToQuaternion();

			newBehaviour.BubbleEnteredPortalSignal.AddListener(HandleBubbleEnteredPortal);

			// Bounds are read only after UpdateAppearance, because that call may swap the scale
			// and rotate the transform.
			newBehaviour.UpdateAppearance();

			// The culling threshold is the sprite's lowest world y value at spawn time.
			creationVo.data.PhysicsCullingInfo.Configure (newBehaviour, newBehaviour.appearance.bounds.min.y);

			SortIntoColorPortalList(newBehaviour);
		}

		/// <summary>
		/// Inserts before the first portal whose lower edge is lower than the new one. For example,
		/// with edges [5, 3] a new edge of 4 lands between them, and a new edge of 3 goes after the
		/// existing 3.
		/// </summary>
		private void SortIntoColorPortalList(ColorPortalBehaviour behaviour) {
			var numPortals = _colorPortals.Count;

			var positionInList = numPortals;
			var portalLowerEdgePosition = behaviour.appearance.bounds.min.y;
			for (var i = 0; i < numPortals; ++i) {
				var posToCheckAgainst = _colorPortals[i].appearance.bounds.min.y;
				if (posToCheckAgainst < portalLowerEdgePosition) {
					positionInList = i;
					break;
				}
			}

			_colorPortals.Insert(positionInList, behaviour);
		}

		public void SetLevelBottomTransform(Transform levelBottomTransform)
		{
			this._levelBottomTransform = levelBottomTransform;
		}

		protected void Update()
		{
			var numPortals = _colorPortals.Count;

			if (numPortals > 0) {
				var lastPortalBehaviour = _colorPortals [numPortals - 1];
				var lastPortalLowestPoint = lastPortalBehaviour.appearance.bounds.min.y;


				// Only one portal is removed per frame, so several portals crossing the threshold
				// together leave over successive frames.
				if (lastPortalLowestPoint < _levelBottomTransform.position.y + DESTRUCTION_THRESHOLD_OFFSET) {
					_colorPortals.Remove (lastPortalBehaviour);
					DestroyColorPortal (lastPortalBehaviour.data);
				}
			}
		}

		private void DestroyColorPortal(ColorPortalData portal)
		{
			// The listener is removed before the fade, so a bubble touching the fading portal no
			// longer recolors.
			var behaviour = DetachDataBehaviour<ColorPortalData,ColorPortalBehaviour>(portal);
			behaviour.BubbleEnteredPortalSignal.RemoveListener(HandleBubbleEnteredPortal);

			behaviour.FadeOutAndDisable();
		}

		#region Particle effect

		private void HandleBubbleEnteredPortal(BubbleData bubble, BubbleColor color)
		{
			PlayColorChangeParticleEffect(bubble, color);

			BubbleColoredByPortalSignal.Dispatch(bubble, color);
		}

		private void PlayColorChangeParticleEffect(BubbleData bubble, BubbleColor color)
		{
			var bubbleBehaviour = GetBehaviourFromData<BubbleBehaviour>(bubble);
			changeColorParticleSystem.transform.position = bubbleBehaviour.transform.position;

			var particleMain = changeColorParticleSystem.main;
			particleMain.startColor = color.ToColor();
			changeColorParticleSystem.Play(true);

			AudioEngine.Instance.PlaySFX(Sounds.Gameplay.COLOR_SPLASH_RECOLORING, pitch: Random.Range(0.95f, 1.05f), volume: 0.9f);
		}
		#endregion
	}
}
