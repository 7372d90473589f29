/*
 * Displays the floating combo, drop and bounce announcements. A GoodShotsEffectVO carries its
 * effect type, the matching payload and a world position fixed at construction.
 * ShowGoodShotsEffect dispatches on the type to a method that spawns a pooled GoodShotEffect and
 * sets its label, colour, multiplier sprite, splash colour and glow. ShowEffect then offsets and
 * clamps the position into the board, tilts the effect, plays spark particles and starts a
 * coroutine that returns the effect to the pool when its animation completes. Colour and glow
 * levels come from the thresholds in GoodShotsEffectsHelper.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;
using TMPro;
using System.Collections;
using System.Linq;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay {
	public class GoodShotsEffectsEngine : BaseEffectsEngine, IGoodShotsEffectsEngine {

		/// <summary>
		/// Read-only description of one announcement. Only the payload that matches
		/// goodShotsEffectType is read.
		/// </summary>
		public struct GoodShotsEffectVO {

			public readonly GoodShotsEffectType goodShotsEffectType;
			public readonly ComboEffectVO comboEffectVo;
			public readonly DropEffectVO dropEffectVo;
			public readonly BouncyEffectVO bouncyEffectVo;
			public readonly Vector3 position;

			public GoodShotsEffectVO(GoodShotsEffectType goodShotsEffectType, ComboEffectVO comboEffectVo = default(ComboEffectVO), DropEffectVO dropEffectVo = default(DropEffectVO), BouncyEffectVO bouncyEffectVo = default(BouncyEffectVO)) {
				this.goodShotsEffectType = goodShotsEffectType;
				this.comboEffectVo = comboEffectVo;
				this.dropEffectVo = dropEffectVo;
				this.bouncyEffectVo = bouncyEffectVo;

				switch (goodShotsEffectType) {
					case GoodShotsEffectType.Combo:
						// Uses the initiator position when flagged, otherwise the centre of mass
						// of the combo's nodes.
						this.position = comboEffectVo.hasInitiatorPosition ? comboEffectVo.initiatorPosition : BaseEffectsEngine.GetCenterOfMass(comboEffectVo.gridNodes);
						break;
					case GoodShotsEffectType.Drop:
						this.position = BaseEffectsEngine.GetCenterOfMass(dropEffectVo.gridNodes);
						break;
					case GoodShotsEffectType.Bouncy:
						// Reads the shooting bubble's live transform at construction, so the
						// position is captured at that moment.
						this.position = bouncyEffectVo.shootingBubbleData.GetBehaviour().transform.position;
						break;
					default:
						// Unknown types are logged and placed at the zero vector.
						SBDebug.LogError("Unsupported good shot effect type", goodShotsEffectType.ToString());
						this.position = default(Vector3);
						break;
				}
			}
		}

		public struct BouncyEffectVO {
			public BubbleData shootingBubbleData;
		}

		public struct ComboEffectVO {
			public int comboCount;
			public List<GridNodeData> gridNodes;
			public bool hasInitiatorPosition;
			public Vector3 initiatorPosition;
		}

		public struct DropEffectVO {
			public List<GridNodeData> gridNodes;
		}

		public enum GoodShotsEffectType {
			Combo,
			Drop,
			Bouncy,
		}

		/// <summary>
		/// Chooses which of the two shared particle systems plays, if any.
		/// </summary>
		private enum SparkParticleType {
			None,
			Small,
			Big,
		}

		[SerializeField] public GameBoardSizeHelper gameBoardSizeHelper;
		[SerializeField] public GoodShotsEffectsPool goodShotsEffectsPool;
		[SerializeField] public ParticleSystem smallSparkParticles;
		[SerializeField] public ParticleSystem bigSparkParticles;
		/// <summary>
		/// Indexed by comboCount - 1, clamped to the last sprite.
		/// </summary>
		[SerializeField] public Sprite[] multiplierSprites;
		/// <summary>
		/// Label colours are picked by index 0 to 3, so at least four entries are needed.
		/// </summary>
		[SerializeField] public Color[] effectColors;
		[SerializeField] public Color defaultSplashColor;

		public void ShowGoodShotsEffect(GoodShotsEffectVO goodShotsEffectVo) {
			switch (goodShotsEffectVo.goodShotsEffectType) {
				case GoodShotsEffectType.Combo:
					ShowComboEffect(goodShotsEffectVo.comboEffectVo, goodShotsEffectVo.position);
					break;
				case GoodShotsEffectType.Drop:
					ShowDropEffect(goodShotsEffectVo.dropEffectVo, goodShotsEffectVo.position);
					break;
				case GoodShotsEffectType.Bouncy:
					ShowBouncyShotEffect(goodShotsEffectVo.bouncyEffectVo, goodShotsEffectVo.position);
					break;
				default:
					SBDebug.LogError("Not supported good shots effect type", goodShotsEffectVo.goodShotsEffectType.ToString());
					break;
			}
		}

		private void ShowComboEffect(ComboEffectVO comboEffectVO, Vector3 effectPosition) {
			var goodShotEffect = goodShotsEffectsPool.Spawn();
			var comboCount = comboEffectVO.comboCount;

			goodShotEffect.mainLabel.text = LocalizationHelpers.GetComboName(comboCount);
			goodShotEffect.mainLabel.color = GetComboLabelColor(comboCount);

			// For example, with 5 sprites, combo 3 gives index 2 and combo 9 is clamped to index
			// 4.
			var multiplierSpriteIndex = Mathf.Min(multiplierSprites.Length - 1, comboCount - 1);
			goodShotEffect.multiplierSpriteRenderer.gameObject.SetActive(true);
			goodShotEffect.multiplierSpriteRenderer.sprite = multiplierSprites[multiplierSpriteIndex];

			// The splash takes the colour of the first node's bubble, or defaultSplashColor if
			// that node is empty. The node list must not be empty.
			var firstBubble = comboEffectVO.gridNodes[0].BubbleData;
			var splashColor = firstBubble == null ? defaultSplashColor : firstBubble.color.ToColor();
			goodShotEffect.splashSpriteRenderer.color = splashColor;

			var sparkParticleType = SparkParticleType.None;
			// With thresholds 5 and 7: a combo of 4 gets no glow or sparks, 5 or 6 gets small glow
			// and sparks, and 7 or more gets big.
			if (comboCount < GoodShotsEffectsHelper.COMBO_THRESHOLD_2) {
				goodShotEffect.SetGlowVersion(GoodShotEffect.GlowType.None);
			} else if (comboCount < GoodShotsEffectsHelper.COMBO_THRESHOLD_3) {
				goodShotEffect.SetGlowVersion(GoodShotEffect.GlowType.Small);
				sparkParticleType = SparkParticleType.Small;
			} else {
				sparkParticleType = SparkParticleType.Big;
				goodShotEffect.SetGlowVersion(GoodShotEffect.GlowType.Big);
			}

			ShowEffect(goodShotEffect, effectPosition, sparkParticleType);
		}

		private Color GetComboLabelColor(int comboCount) {
			// With thresholds 3, 5 and 7: a combo of 2 uses colour 0, 3 or 4 uses colour 1, 5 or 6
			// uses colour 2, and 7 or more uses colour 3.
			if (comboCount < GoodShotsEffectsHelper.COMBO_THRESHOLD_1) {
				return effectColors[0];
			} else if (comboCount < GoodShotsEffectsHelper.COMBO_THRESHOLD_2) {
				return effectColors[1];
			} else if (comboCount < GoodShotsEffectsHelper.COMBO_THRESHOLD_3) {
				return effectColors[2];
			} else {
				return effectColors[3];
			}
		}

		private void ShowDropEffect(DropEffectVO dropEffectVo, Vector3 effectPosition) {
			var gridNodes = dropEffectVo.gridNodes;
			// A drop of 9 nodes or fewer shows nothing and spawns no pooled effect.
			if (gridNodes.Count > GoodShotsEffectsHelper.DROP_THRESHOLD_1) {
				var goodShotEffect = goodShotsEffectsPool.Spawn();
				var dropCount = gridNodes.Count;

				goodShotEffect.mainLabel.text = LocalizationHelpers.GetDropName(dropCount);
				goodShotEffect.mainLabel.color = GetDropLabelColor(dropCount);

				goodShotEffect.multiplierSpriteRenderer.gameObject.SetActive(false);
				goodShotEffect.splashSpriteRenderer.color = defaultSplashColor;

				var sparkParticleType = SparkParticleType.None;
				goodShotEffect.SetGlowVersion(GoodShotEffect.GlowType.None);
				// Glow and sparks start at 20 nodes: 20 to 24 get small, and 25 or more get big.
				if (dropCount >= GoodShotsEffectsHelper.DROP_THRESHOLD_3) {
					if (dropCount < GoodShotsEffectsHelper.DROP_THRESHOLD_4) {
						sparkParticleType = SparkParticleType.Small;
						goodShotEffect.SetGlowVersion(GoodShotEffect.GlowType.Small);
					} else {
						sparkParticleType = SparkParticleType.Big;
						goodShotEffect.SetGlowVersion(GoodShotEffect.GlowType.Big);
					}
				}

				ShowEffect(goodShotEffect, effectPosition, sparkParticleType);
			}
		}

		private Color GetDropLabelColor(int dropCount) {
			// For drops large enough to show, 10 to 13 nodes use colour 0, 14 to 19 use colour 1,
			// 20 to 24 use colour 2, and 25 or more use colour 3.
			if (dropCount < GoodShotsEffectsHelper.DROP_THRESHOLD_2) {
				return effectColors[0];
			} else if (dropCount < GoodShotsEffectsHelper.DROP_THRESHOLD_3) {
				return effectColors[1];
			} else if (dropCount < GoodShotsEffectsHelper.DROP_THRESHOLD_4) {
				return effectColors[2];
			} else {
				return effectColors[3];
			}
		}

		/// <summary>
		/// Uses a fixed localized label and the top colour, with no multiplier, glow or sparks.
		/// </summary>
		public void ShowBouncyShotEffect(BouncyEffectVO bouncyEffectVo, Vector3 effectPosition) {
			var goodShotEffect = goodShotsEffectsPool.Spawn();

			goodShotEffect.mainLabel.text = L.Format(LocaKeys.GAMEPLAY_bounce_effect_1);
			goodShotEffect.mainLabel.color = effectColors[3];

			goodShotEffect.multiplierSpriteRenderer.gameObject.SetActive(false);
			goodShotEffect.splashSpriteRenderer.color = defaultSplashColor;
			goodShotEffect.SetGlowVersion(GoodShotEffect.GlowType.None);

			ShowEffect(goodShotEffect, effectPosition, SparkParticleType.None);
		}

		/// <summary>
		/// Example: an effect 2 units tall at (0, 5) moves down by half its height to (0, 4) and
		/// then one more unit to (0, 3). It is then clamped into view with minimum offsets of 0.75.
		/// </summary>
		private void ShowEffect(GoodShotEffect goodShotEffect, Vector3 position, SparkParticleType sparkParticleType) {
			var goodShotEffectsSize = goodShotsEffectsPool.GetGoodShotEffectSize();
			var initialEffectOffset = new Vector3(0, goodShotEffectsSize.y / 2);
			position = position - initialEffectOffset;

			// have to adjust his for root effect offset
			var shiftDownFactor = new Vector3(0f, -1f);
			position = position + shiftDownFactor;

			// add min offset from grid nodes
			var minOffsets = new Vector2(0.75f, 0.75f);

			// clamp to fit in game board; update position
			position = gameBoardSizeHelper.GetClampedPositionInView(goodShotEffectsSize, position, minOffsets);

			// set position
			goodShotEffect.transform.position = position;

			// set tilt
			float tiltDegress = gameBoardSizeHelper.GetTiltDependingOnPos(goodShotEffectsSize, position);
			// The tilt is computed from the clamped position, so it must come after the clamp.
			goodShotEffect.transform.localRotation = Quaternion.Euler(0, 0, tiltDegress);

			//play particle
			ShowSparkParticleEffect(goodShotEffect.transform, sparkParticleType);

			// start coroutine for next effects
			base.StartCoroutine(EffectRoutine(goodShotEffect));
		}

		/// <summary>
		/// Returns the effect to the pool once its animation tween reports completion.
		/// </summary>
		private IEnumerator EffectRoutine(GoodShotEffect goodShotEffect) {
			yield return goodShotEffect.GoodShotEffectAnimation().WaitForCompletion();
			goodShotsEffectsPool.Despawn(goodShotEffect);
		}

		/// <summary>
		/// Moves the matching shared particle system to the effect's local position before playing
		/// it. None plays nothing.
		/// </summary>
		private void ShowSparkParticleEffect(Transform goodShotEffect, SparkParticleType particleType) {
			switch (particleType) {
				case SparkParticleType.Small:
					smallSparkParticles.transform.localPosition = goodShotEffect.transform.localPosition;
					smallSparkParticles.Play();
					break;
				case SparkParticleType.Big:
					bigSparkParticles.transform.localPosition = goodShotEffect.transform.localPosition;
					bigSparkParticles.Play();
					break;
			}
		}
	}
}
