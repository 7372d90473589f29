/*
 * Declares animations of icons flying over the screen: resource collections, boosts, counted icons
 * along curves or circles, phased icons with an impact particle system, single icons, daily
 * challenge items, and level rewards with no target. Most return a DOTween Sequence for the caller
 * to play or combine. AnimateFlyingIcon and AnimateDailyChallengeItem return Unity Coroutines
 * instead.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace fenlevio.application
{
    public interface IFlyingIconOverlayEngine
    {
        /// <summary>
        /// All icons start at from, and each resource type gets its own destination through
        /// resourceToPosition.
        /// </summary>
        Sequence AnimateResourcesSequence(ResourceCollection collection, Vector2 from, Dictionary<Resource.Type,
            Vector2> resourceToPosition, bool hasBounce = true, bool isFast = false);

        Sequence AnimateCurveFlyingIconsSequence(int amount, Vector2 from, Vector2 to, Sprite sprite,
            bool hasBounce = true, bool withParticles = false);

        Sequence AnimateBoostsSequence(List<Boost> boosts, Vector2 from, bool hasBounce = true);

        /// <summary>
        /// Besides the Sequence, this returns through out parameters how long the impact part lasts
        /// and the delay before the impact.
        /// </summary>
        Sequence AnimatePhasedIconSequence(int amount, Vector2 from, Vector2 to, Sprite sprite,
            ParticleSystem impactParticleSystem, FlyingIconOverlayRoot.MultiPhasedIconAnimationType type,
            out float impactSequenceDuration, out float delayBeforeImpact);

        /// <summary>
        /// Unlike AnimateCurveFlyingIconsSequence, hasBounce defaults to false here.
        /// </summary>
        Sequence AnimateCurveCircleFlyingIconsSequence(int amount, Vector2 from, Vector2 to, Sprite sprite,
            bool hasBounce = false, bool withParticles = false);

        /// <summary>
        /// Moves one sprite from one Vector2 to another, with a start rotation and duration, after
        /// a delay that defaults to 0.
        /// </summary>
        Coroutine AnimateFlyingIcon(FlyingIconOverlayRoot.SingleIconAnimationType singleFlyingIconType, Sprite sprite,
            Vector2 from, Vector2 to, Quaternion startRotation, float duration, float delay = 0.0f);

        Coroutine AnimateDailyChallengeItem(GameplayResultsParameters.DailyChallengeItem dailyChallengeItem,
            Vector2 from, Vector2 to);
        Sequence AnimateLevelRewardNoTargetSequence(Sprite sprite, Vector2 from, int amount, bool hasBounce = true);
    }
}
