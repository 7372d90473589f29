/*
 * Draws the aiming line as a pool of up to 50 dots spaced 0.7 units apart along the segments of a
 * trajectory. Show walks each segment between consecutive points and places dots there. It carries
 * the leftover distance from one segment into the next, so the spacing stays even across corners.
 * Along the way it sets fire glow, color-portal tint and fade effects on each dot. Update advances
 * a shared offset each frame, so repeated Show calls make the dots appear to move forward.
 * ShowAndHide shows the line briefly and then hides it with a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace fenlevio.gameplay {
	public class AimingLineBehaviour : MonoBehaviour {
		public AimingLineDotBehaviour dotPrefab = null;
		private float _dotsOffset = 0f;
		private const float DOTS_INTERVAL = 0.7f;
		private const float DOTS_FADEOUT_INTERVAL_LENGTH = DOTS_INTERVAL / 3f;
		private const float DOTS_GLOW_FADEIN_INTERVAL_LENGTH = DOTS_INTERVAL;
		private const float DOTS_SPEED = 1f;
		private const float QUICK_DISPLAY_DURATION = 0.1f;
		private const int DOTS_MAX_COUNT = 50;
		/// <summary>
		/// Fixed pool filled in Awake; active dots always occupy a prefix of this list, which
		/// HideUnusedDots depends on.
		/// </summary>
		private readonly List<AimingLineDotBehaviour> _dots = new List<AimingLineDotBehaviour>(DOTS_MAX_COUNT);

		/// <summary>
		/// dotPrefab must be assigned before Awake runs, since all 50 dots are instantiated here,
		/// parented under this object and left inactive.
		/// </summary>
		void Awake() {
			for (int i = 0; i < DOTS_MAX_COUNT; i++) {
				AimingLineDotBehaviour dot = Instantiate(dotPrefab);
				dot.gameObject.SetActive(false);
				dot.transform.parent = transform;
				_dots.Add(dot);
			}
		}

		/// <summary>
		/// Stopping earlier coroutines keeps a pending Hide from an earlier call from cutting off
		/// this 0.1 second display.
		/// </summary>
		public void ShowAndHide(IAimingLineTrajectory trajectory, Color color) {
			StopAllCoroutines();
			StartCoroutine(ShowAndHideCoroutine(trajectory, color, QUICK_DISPLAY_DURATION));
		}

		private IEnumerator ShowAndHideCoroutine(IAimingLineTrajectory trajectory, Color color, float visibilityDuration) {
			Show(trajectory, color);
			yield return new WaitForSeconds(visibilityDuration);
			Hide();
		}

		public void Hide() {
			for (int i = 0; i < DOTS_MAX_COUNT; i++) {
				_dots[i].gameObject.SetActive(false);
			}
		}

		public void Show(IAimingLineTrajectory trajectory, Color color) {
			// A single point forms no segment, so the line is hidden instead of drawn.
			if (trajectory.CountPoints() < 2) {
				Hide();
				return;
			}

			int currentDotIndex = 0;
			int segmentsCount = trajectory.CountPoints() - 1;
			// The first dot starts this far into the first segment, which is what makes the dots
			// march as Update grows the offset.
			float remainingLengthCovered = _dotsOffset;
			bool lineIsFiery = false;
            bool isFireball = trajectory.IsFireball();

            // Navigate all segments of the trajectory and place dots accordingly so that the distance between two dots is always DOTS_INTERVAL
            for (int segmentIndex = 0; segmentIndex < segmentsCount; segmentIndex++) {
				AimingLineTrajectory.Point trajectoryPoint1 = trajectory.GetPoint(segmentIndex);
				AimingLineTrajectory.Point trajectoryPoint2 = trajectory.GetPoint(segmentIndex + 1);
				Vector3 segment = trajectoryPoint2.position - trajectoryPoint1.position;

				bool isSegmentOnWhichFireStarts = false;
				FireObjectiveFlammableBehaviour flammable = trajectoryPoint1.flammable;
				ColorPortalBehaviour colorPortal = trajectoryPoint1.colorPortal;

                // For a fireball every segment is fiery from the start.
                if (isFireball)
                {
                    lineIsFiery = true;
                }

                // Once fiery the line stays fiery for all later segments and unlit flammables
                // ahead are previewed as catching fire; otherwise the first lit flammable at a
                // segment start ignites the line from that segment on.
                if (lineIsFiery) {
					if (flammable != null && !flammable.data.isLit) {
						flammable.AnimateAsPotentiallyLit();
					}
				}
				else if (flammable != null && flammable.data.isLit) {
					lineIsFiery = true;
					isSegmentOnWhichFireStarts = true;
				}

				Vector3 segmentNormalized = segment.normalized;
				float segmentLength = segment.magnitude;
				float segmentLengthCovered;

				// Dots go at covered distances offset, offset+0.7, ... while still inside the
				// segment.
				for (segmentLengthCovered = remainingLengthCovered; segmentLength - segmentLengthCovered >= 0; segmentLengthCovered += DOTS_INTERVAL) {
					// Past 50 dots the remaining line is simply left undrawn.
					if (currentDotIndex >= DOTS_MAX_COUNT) {
						SBDebug.LogError("Preallocate more aiming line dots!");
						break;
					}

					AimingLineDotBehaviour dot = _dots[currentDotIndex++];
					dot.gameObject.SetActive(true);

					dot.transform.position = trajectoryPoint1.position + segmentNormalized * segmentLengthCovered;
					dot.SetOnFire(lineIsFiery);
					Color dotColor = color;
					// A portal at the segment's start point tints only this segment's dots; later
					// segments go back to the given color.
					if (colorPortal != null && colorPortal.data != null) {
						dotColor = colorPortal.data.color.ToColor();
					}
					float glowAlpha = GetGlowAlphaWithFadeIn(isSegmentOnWhichFireStarts, segmentLengthCovered);
					Color finalColor = GetDotColorWithFadeOut(dotColor, segmentLength, segmentLengthCovered, segmentIndex, segmentsCount);
					// A fading dot's glow fades with it, overriding any fade-in value.
					if (finalColor.a < 1f) {
						glowAlpha = finalColor.a;
					}

					dot.SetGlowAlpha(glowAlpha);
					dot.SetColor(finalColor);
				}
				// Carries the overshoot into the next segment: with length 1.0 and offset 0.2,
				// dots sit at 0.2 and 0.9, covered reaches 1.6, so the next segment starts at 0.6,
				// keeping 0.1+0.6=0.7 between dots.
				remainingLengthCovered = segmentLengthCovered - segmentLength;
			}

			HideUnusedDots(currentDotIndex);
		}

		/// <summary>
		/// Only dots within 0.7/3 units of the trajectory's end fade; 0.1 units left gives alpha
		/// 0.1/0.233, about 0.43.
		/// </summary>
		private static Color GetDotColorWithFadeOut(Color color, float segmentLength, float segmentLengthCovered, int segmentIndex, int segmentsCount) {
			Color finalColor = color;
			float segmentLengthRemainig = segmentLength - segmentLengthCovered;
			if (segmentIndex == segmentsCount - 1 && segmentLengthRemainig < DOTS_FADEOUT_INTERVAL_LENGTH) {
				float fadeOutRatio = segmentLengthRemainig / DOTS_FADEOUT_INTERVAL_LENGTH;
				finalColor.a = fadeOutRatio;
			}

			return finalColor;
		}

		/// <summary>
		/// On the segment where fire starts, the glow ramps up over the first 0.7 units; a dot at
		/// 0.35 gets alpha 0.5.
		/// </summary>
		private static float GetGlowAlphaWithFadeIn(bool isSegmentOnWhichFireStarts, float segmentLengthCovered) {
			float glowAlpha = 1f;
			if (isSegmentOnWhichFireStarts && segmentLengthCovered < DOTS_GLOW_FADEIN_INTERVAL_LENGTH) {
				glowAlpha = segmentLengthCovered / DOTS_GLOW_FADEIN_INTERVAL_LENGTH;
			}

			return glowAlpha;
		}

		/// <summary>
		/// Stops at the first inactive dot, relying on the active dots forming a prefix of the
		/// pool.
		/// </summary>
		private void HideUnusedDots(int currentDotIndex) {
			for (int i = currentDotIndex; i < DOTS_MAX_COUNT; i++) {
				if (_dots[i].gameObject.activeInHierarchy) {
					_dots[i].gameObject.SetActive(false);
				}
				else {
					break;
				}
            }
        }

		/// <summary>
		/// Grows 1 unit per second and wraps to 0 just after passing 0.7, one full dot interval.
		/// </summary>
		void Update() {
			_dotsOffset += DOTS_SPEED * Time.deltaTime;
			if (_dotsOffset > DOTS_INTERVAL) {
				_dotsOffset = 0f;
			}
		}
	}
}
