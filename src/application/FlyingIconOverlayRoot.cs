/*
 * Spawns pooled sprite icons on an overlay camera and builds DOTween sequences that fly them
 * between two screen points, for resources, boosts, level rewards and daily challenge items.
 * Public entry points convert screen positions to world points at depth 1 through cam and spawn
 * icons with SpawnAndSetUpElement. They then compose entrance, bounce, flight and finish steps
 * into one Sequence that is returned to the caller. Most flights end with a callback that plays
 * the collect sound and returns the icon to the pool it came from. Single-icon variants run as
 * coroutines that wait for their own sequence to complete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using fenlevio.foundation;
using fenlevio.city;
namespace fenlevio.application
{
    public class FlyingIconOverlayRoot : SceneRoot, IFlyingIconOverlayEngine
    {
        /// <summary>
        /// Camera used for every screen-to-world and world-to-screen conversion in this class; its
        /// depth is assigned in OnPostConstruct.
        /// </summary>
        public Camera cam;
        /// <summary>
        /// Pool for plain icons; an icon must be despawned into the same pool that spawned it.
        /// </summary>
        public FlyingIconPool pool;
        /// <summary>
        /// Pool for icons that carry a particle effect; SpawnAndSetUpElement casts its results to
        /// FlyingParticleSystem.
        /// </summary>
        public FlyingIconWithParticlesPool poolWithParticles;
        public ResourceDescriptionConfig resourceDescriptionConfig;
        [Inject] protected CommandFactory _commandFactory;
        [Inject] protected IBoostDescriptionConfig _boostDescriptionConfig;
        [Inject] protected IDailyChallengeItemDescriptionsConfig _dailyChallengeItemDescriptionsConfig;
        /// <summary>
        /// Scale every spawned icon is reset to; squeeze, curve and fade steps scale relative to
        /// it, e.g. 1.5x gives 0.375 per axis.
        /// </summary>
        readonly Vector3 _originalIconScale = 0.25f * Vector3.one;
        public override void OnPostConstruct()
        {
            // The overlay camera's draw order comes from UICameraDepthHelper, computed for this
            // scene root.
            cam.depth = UICameraDepthHelper.GetUICameraDepthViaSceneRoot(this);
        }

        /// <summary>
        /// Every type from Resource.GetAllTypes is looked up in resourceToPosition, so a missing
        /// key throws KeyNotFoundException. Types with zero amount add nothing, because
        /// AnimateIconsSequence returns early. All types are inserted into the same sequence with
        /// their own per-icon delays, so they play at the same time. A negative amount makes icons
        /// fly from the target back to from.
        /// </summary>
        public Sequence AnimateResourcesSequence(ResourceCollection collection, Vector2 from, Dictionary<Resource.Type, Vector2> resourceToPosition, bool hasBounce = true, bool isFast = false)
        {
            var resultSequence = TweenFactory.UISequence();
            var types = Resource.GetAllTypes();
            foreach(Resource.Type type in types)
            {
                var icon = resourceDescriptionConfig.GetDescriptionForType(type).icon;
                var to = resourceToPosition[type];
                var amount = collection.GetAmountOfType(type);
                resultSequence = AnimateIconsSequence(MultiIconAnimationType.SqueezeFly, resultSequence, amount, icon, from, to, hasBounce, false, isFast);
            }
            return resultSequence;
        }

        public Sequence AnimateCurveFlyingIconsSequence(int amount, Vector2 from, Vector2 to, Sprite sprite, bool hasBounce = true, bool withParticles = false)
        {
            return AnimateIconsSequence(MultiIconAnimationType.CurveFly, TweenFactory.UISequence(), amount, sprite, from, to, hasBounce, withParticles);
        }

        /// <summary>
        /// Boost icons fade out near their spawn point, so the target passed is zero and only the
        /// start position matters.
        /// </summary>
        public Sequence AnimateBoostsSequence(List<Boost> boosts, Vector2 from, bool hasBounce = true)
        {
            var resultSequence = TweenFactory.UISequence();
            for(int i = 0; i < boosts.Count; i++)
            {
                var icon = _boostDescriptionConfig.GetDescriptionForType(boosts[i].boostType).icon;
                resultSequence = AnimateIconsSequence(MultiIconAnimationType.FadeOut, resultSequence, boosts[i].amount, icon, from, Vector2.zero, hasBounce);
            }
            return resultSequence;
        }

        /// <summary>
        /// The out values tell the caller when the first icon lands (delayBeforeImpact) and how
        /// long impacts go on (impactSequenceDuration). An unknown type returns the empty sequence
        /// with both values zero. The sequence comes from GetEmptyStartSequence, so DOTween kills
        /// it on completion and does not recycle it.
        /// </summary>
        public Sequence AnimatePhasedIconSequence(int amount, Vector2 from, Vector2 to, Sprite sprite, ParticleSystem impactParticleSystem, MultiPhasedIconAnimationType type, out float impactSequenceDuration, out float delayBeforeImpact)
        {
            Sequence result = GetEmptyStartSequence();
            var fromInWorld = cam.ScreenToWorldPoint(new Vector3(from.x, from.y, 1f));
            var toInWorld = cam.ScreenToWorldPoint(new Vector3(to.x, to.y, 1f));
            switch(type)
            {
                case MultiPhasedIconAnimationType.CircleUnwind:
                    {
                        AnimateCircleUnwindIconsSequence(result, amount, fromInWorld, toInWorld, sprite, impactParticleSystem, out impactSequenceDuration, out delayBeforeImpact);
                        break;
                    }         
                case MultiPhasedIconAnimationType.CircleFly:
                {
                        AnimateCircleFlyingIconsSequence(result, amount, fromInWorld, toInWorld, sprite, impactParticleSystem, out impactSequenceDuration, out delayBeforeImpact);
                        break;
                }
                default:
                    {
                        impactSequenceDuration = 0;
                        delayBeforeImpact = 0;
                        break;
                    }
            }
            return result;
        }

        /// <summary>
        /// Icons burst out to a circle of radius 0.8 by 0.5s, sweep round to the 180° point and
        /// leave one by one. Example with amount 4: predicateTimeInSequence = (0.4 + 0.4) / 4 =
        /// 0.2. Icon i departs at 0.5 + 0.2i, flies for 0.4s, and lands at 0.9, 1.1, 1.3 and 1.5s.
        /// impactSequenceDuration = 0.4 + 0.2 * 4 = 1.2.
        /// </summary>
        Sequence AnimateCircleUnwindIconsSequence(Sequence sequence, int amount, Vector3 fromInWorld, Vector3 toInWorld, Sprite sprite, ParticleSystem impactParticleSystem, out float impactSequenceDuration, out float delayBeforeImpact)
        {
            float distanceFromPivot = 0.8f;
            var predicateTimeInSequence = (0.4f + amount / 10f) / amount;
            for(int i = 0; i < amount; i++)
            {
                var element = SpawnAndSetUpElement(sprite, fromInWorld, false);
                var angle = 360 * (i / ((float)amount));
                // The random start, from 0 to 0.2s, also shortens the burst tween, so every icon
                // still reaches the circle at 0.5s.
                float delay = UnityEngine.Random.Range(0f, 0.2f);
                // Each later icon is a twentieth smaller than the one before, so index 20 would
                // reach zero scale.
                sequence.Insert(delay, element.transform.DOScale(element.transform.localScale.x - i * element.transform.localScale.x / 20f, 0.5f - delay).SetEase(Ease.OutBack));
                sequence.Insert(delay, element.transform.DOMove(GetPositionAroundCircle(fromInWorld, 180 + angle, distanceFromPivot), 0.5f - delay).SetEase(Ease.OutBack));
                // Tweens the angle from 180 + angle back to 180 over i * predicateTimeInSequence.
                // Icon 0 therefore leaves at once, and higher indices travel further round the
                // circle before leaving.
                sequence.Insert(0.5f, DOTween.To(x => { element.transform.position = GetPositionAroundCircle(fromInWorld, x, distanceFromPivot); }, 180 + angle, 180, i * predicateTimeInSequence).SetEase(Ease.Linear));
                sequence.Insert(0.5f, element.transform.DOScale(0.4f, 0.4f + i * predicateTimeInSequence).SetEase(Ease.Linear));
                sequence.Insert(0.5f + i * predicateTimeInSequence, element.transform.DOMove(toInWorld, 0.4f)).SetEase(Ease.Linear);
                sequence = InsertFinishAnimation(sequence, 0.9f + i * predicateTimeInSequence, element, false, impactParticleSystem);
            }
            impactSequenceDuration = 0.4f + predicateTimeInSequence * amount;
            delayBeforeImpact = 0.9f;
            return sequence;
        }

        /// <summary>
        /// Icons appear on a radius of 0.4, then fade in, double in size and move out to a radius
        /// of 1.2 between 0.3s and 0.6s. Each then curve-flies for 0.3s starting at 0.6 + offset.
        /// offset grows by 0.1 to 0.2 per icon, so with offsets 0.15, 0.3 and 0.45 the icons land
        /// at 1.05, 1.2 and 1.35s. The final offset becomes impactSequenceDuration.
        /// </summary>
        Sequence AnimateCircleFlyingIconsSequence(Sequence sequence, int amount, Vector3 fromInWorld, Vector3 toInWorld, Sprite sprite, ParticleSystem impactParticleSystem, out float impactSequenceDuration, out float delayBeforeImpact)
        {
            float offset = 0;
            List<int> indexes = new List<int>();
            for(int i = 0; i < amount; i++)
            {
                indexes.Add(i);
            }
            // Shuffling the slot indices means the launch order goes round the circle in random
            // order, while the slots still share out 360° evenly.
            indexes.Shuffle();
            for(int i = 0; i < amount; i++)
            {
                var angle = 360 * (indexes[i] / ((float)amount));

                // These icons come from the particle pool, which is why their finish step passes
                // particlesActive true.
                var element_entrance = SpawnAndSetUpElement(sprite, GetPositionAroundCircle(fromInWorld, angle, 0.4f), true);
                var start_alpha = element_entrance.image.color;
                // Alpha starts at zero, so the icon stays invisible until its fade-in begins at
                // 0.3s.
                start_alpha.a = 0;
                element_entrance.image.color = start_alpha;
                
                sequence.Insert(0.3f, element_entrance.transform.DOMove(GetPositionAroundCircle(fromInWorld, angle, 1.2f), 0.3f));
                sequence.Insert(0.3f, element_entrance.image.DOFade(1f, 0.3f));
                sequence.Insert(0.3f, element_entrance.transform.DOScale(_originalIconScale * 2, 0.3f));
                
                offset += UnityEngine.Random.Range(0.1f, 0.2f); // starts next element with delay

                sequence = InsertCurveFlyAnimation(sequence, element_entrance, toInWorld, 0.6f + offset, 0.3f);
                sequence = InsertFinishAnimation(sequence, 0.9f + offset, element_entrance, true, impactParticleSystem);
            }
            impactSequenceDuration = offset;
            delayBeforeImpact = 0.9f;
            return sequence;
        }

        public Sequence AnimateCurveCircleFlyingIconsSequence(int amount, Vector2 from, Vector2 to, Sprite sprite, bool hasBounce = false, bool withParticles = false)
        {
            return AnimateIconsSequence(MultiIconAnimationType.CurveCircleFly, TweenFactory.UISequence(), amount, sprite, from, to, hasBounce, withParticles);
        }

        public Sequence AnimateLevelRewardNoTargetSequence(Sprite sprite, Vector2 from, int amount, bool hasBounce = true)
        {
            var resultSequence = TweenFactory.UISequence();
            resultSequence = AnimateIconsSequence(MultiIconAnimationType.FadeOut, resultSequence, amount, sprite, from, Vector2.zero, hasBounce);
            return resultSequence;
        }

        /// <summary>
        /// Central builder for multi-icon flights. Every step is inserted at time 0 of the passed
        /// sequence with its own delay, so repeated calls on one sequence overlap instead of
        /// queuing. The sign of amount sets the direction: a negative amount swaps start and target
        /// and skips the bounce.
        /// </summary>
        Sequence AnimateIconsSequence(MultiIconAnimationType flyingAnimationType, Sequence sequence, int amount, Sprite sprite, Vector2 from, Vector2 to, bool hasBounce, bool withParticles = false, bool isFast = false, bool useRandomOffset = false)
        {
            if(amount == 0)
            {
                return sequence;
            }

            int absAmount = Mathf.Abs(amount);

            float smallerIconAdd = 0f;
            // Large amounts add up to 10 extra icons, one per full 2000. Example: 3 gives 3 icons,
            // 7000 gives 5 + 3 = 8, and anything of 20000 or more gives the cap of 15.
            smallerIconAdd = Mathf.Min(10, Mathf.FloorToInt(absAmount / 2000f));
            var count = Mathf.Min(absAmount, 5) + smallerIconAdd;
            for(int i = 0; i < count; i++)
            {
                if(useRandomOffset)
                {
                    // from is reassigned, so the random offsets add up from icon to icon instead
                    // of each being centred on the original point.
                    from = from + GetScreenDeviation();
                }
                var fromInWorld = cam.ScreenToWorldPoint(new Vector3(from.x, from.y, 1f));
                var toInWorld = cam.ScreenToWorldPoint(new Vector3(to.x, to.y, 1f));
                // Icons are staggered by 0.07s each, plus up to 0.2s of jitter.
                float delay = 0.07f * i + UnityEngine.Random.Range(0f, 0.2f);

                var isTakenResource = amount < 0;
                if(isTakenResource)
                {
                    SwapFromAndTo(ref fromInWorld, ref toInWorld);
                }

                var element = SpawnAndSetUpElement(sprite, fromInWorld, withParticles);
            
                sequence = InsertEntranceAnimation(sequence, element, delay);
                if(hasBounce && !isTakenResource)
                {
                    // The bounce replaces delay with the end time of the bounce, so the flight
                    // below starts when the icon has landed. Example, slow: delay 0.1 becomes 0.1
                    // + 0.1 + 0.8 = 1.0.
                    sequence = InsertBouncingAnimation(sequence, element, fromInWorld, isFast, ref delay);
                }
                switch (flyingAnimationType)
                {
                    case MultiIconAnimationType.SqueezeFly:
                        sequence = InsertSqueezeFlyAnimation(sequence, element, fromInWorld, toInWorld, isFast, delay);
                        break;
                    case MultiIconAnimationType.CurveFly:
                        {
                            float HALF_TIME_IN_SECONDS = 0.5f;
                            sequence = InsertCurveFlyAnimation(sequence, element, toInWorld, delay, HALF_TIME_IN_SECONDS);
                            // The finish step is placed where the curve ends, at delay + 0.5, so
                            // the sound plays and the icon is despawned on arrival.
                            sequence = InsertFinishAnimation(sequence, delay + HALF_TIME_IN_SECONDS, element, withParticles);
                            break;
                        }
                    case MultiIconAnimationType.FadeOut:
                        sequence = InsertFadeOutAnimation(sequence, element, delay);
                        break;
                    case MultiIconAnimationType.CurveCircleFly:
                        sequence = InsertCurveCircleFlyAnimation(sequence, element, toInWorld, fromInWorld, delay);
                        break;
                    default:
                        throw new UnityEngine.UnityException("No known flying icon animation for: " + flyingAnimationType);

                }

            }
            return sequence;
        }

        /// <summary>
        /// The icon is turned to face its target and stretched along X while shrinking in Y, so it
        /// looks squeezed along its path. Slow mode flies for 0.5s and shrinks to half scale at
        /// 0.4s. At 0.5s it drops to an absolute scale of 0.2 and fades out over 0.1s. Fast mode
        /// does the same at 0.25s, 0.17s and 0.25s.
        /// </summary>
        Sequence InsertSqueezeFlyAnimation(Sequence sequence, FlyingIcon element, Vector3 fromInWorld, Vector3 toInWorld, bool isFast, float delay)
        {
            var targetLocalPosition = toInWorld - fromInWorld;
            var originalColor = element.image.color;
            // LookRotation aims Z at the target and the -90° turn about local Y brings X onto that
            // line, which is the axis the squeeze widens.
            element.transform.rotation = Quaternion.LookRotation(targetLocalPosition);
            element.transform.Rotate(Vector3.up, -90, Space.Self);
            Sequence subSequence = TweenFactory.UISequence();
            subSequence.InsertCallback(delay, () => {
                _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.RESOURCE_COLLECTED, true);
            }
            );
            if(isFast)
            {
                subSequence.Insert(delay, element.transform.DOMove(toInWorld, 0.25f).SetEase(Ease.InSine));
                subSequence.Insert(delay, element.transform.DOScaleY(_originalIconScale.y * 0.75f, 0.25f).SetEase(Ease.InSine));              
                subSequence.Insert(delay, element.transform.DOScaleX(_originalIconScale.x * 2f, 0.25f).SetEase(Ease.InSine));
                
                subSequence.Insert(delay + 0.17f, element.transform.DOScale(_originalIconScale * 0.5f, 0.08f));
                subSequence.Insert(delay + 0.25f, element.transform.DOScale(0.2f, 0.1f));
                subSequence.Insert(delay + 0.25f, element.image.DOFade(0f, 0.1f));
            }
            else
            {
                subSequence.Insert(delay, element.transform.DOMove(toInWorld, 0.5f).SetEase(Ease.InSine));
                subSequence.Insert(delay, element.transform.DOScaleY(_originalIconScale.y * 0.75f, 0.5f).SetEase(Ease.InSine));
                subSequence.Insert(delay, element.transform.DOScaleX(_originalIconScale.x * 2f, 0.5f).SetEase(Ease.InSine));
                
                subSequence.Insert(delay + 0.4f, element.transform.DOScale(_originalIconScale * 0.5f, 0.1f));
                subSequence.Insert(delay + 0.5f, element.transform.DOScale(0.2f, 0.1f));
                subSequence.Insert(delay + 0.5f, element.image.DOFade(0f, 0.1f));
            }            
            // SpawnAndSetUpElement resets neither rotation nor color, so both are restored here
            // before the pooled icon is reused.
            subSequence.OnComplete(() => {
                pool.Despawn(element);
                element.transform.rotation = Quaternion.Euler(Vector3.zero);
                element.image.color = originalColor;
            }
            );
            sequence.Insert(0f, subSequence);
            return sequence;
        }

        /// <summary>
        /// X eases OutQuad and Y eases InQuad, so X covers most of its distance early and Y catches
        /// up late, which bends the path. Scale rises to 1.5x over the first half and returns over
        /// the second. The icon is not despawned here; callers add a finish step.
        /// </summary>
        Sequence InsertCurveFlyAnimation(Sequence sequence, FlyingIcon element, Vector3 toInWorld, float delay, float animationTime = 0.5f)
        {
            return sequence.Insert(0f, TweenFactory.UISequence().Insert(delay, element.transform.DOMoveX(toInWorld.x, animationTime).SetEase(Ease.OutQuad))
                                    .Insert(delay, element.transform.DOMoveY(toInWorld.y, animationTime).SetEase(Ease.InQuad))
                                    .Insert(delay, element.transform.DOScale(1.5f * _originalIconScale, animationTime / 2f))
                                    .Insert(delay + animationTime / 2f, element.transform.DOScale(_originalIconScale, animationTime / 2f)));
        }

        /// <summary>
        /// The sound plays at the start of the sub-sequence, not after delay. From delay + 0.5 the
        /// icon grows to 5x and fades over 0.5s, then returns to the plain pool with its alpha
        /// restored.
        /// </summary>
        Sequence InsertFadeOutAnimation(Sequence sequence, FlyingIcon element, float delay)
        {
            var originalColor = element.image.color;
            return sequence.Insert(0f, TweenFactory.UISequence().InsertCallback(0f, () => {
                _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.RESOURCE_COLLECTED, true);
            }
            ).Insert(delay + 0.5f, element.transform.DOScale(5f * _originalIconScale, 0.5f))
                                    .Insert(delay + 0.5f, element.image.DOFade(0f, 0.5f)).OnComplete(() => {
                                        pool.Despawn(element);
                                        element.image.color = originalColor;
                                    }));
        }

        /// <summary>
        /// x runs from 0 to 1 over 0.5s. The angle is -220x degrees and the radius is 1.5x, so the
        /// icon spirals clockwise out from its start to a radius of 1.5. It then moves to the
        /// target over 0.5s while its absolute scale goes to 0.4 across the whole second.
        /// </summary>
        Sequence InsertCurveCircleFlyAnimation(Sequence sequence, FlyingIcon element, Vector3 toInWorld, Vector3 fromInWorld, float delay)
        {
            return sequence.Insert(0f, TweenFactory.UISequence()
                                                   .Insert(delay, DOTween.To(x => { element.transform.position = GetPositionAroundCircle(fromInWorld, x * -220f, x * 1.5f); }, 0, 1, 0.5f).SetEase(Ease.Linear))
                                                   .Insert(delay + 0.5f, element.transform.DOMove(toInWorld, 0.5f))
                                                   .SetEase(Ease.Linear)
                                                   .Insert(delay, element.transform.DOScale(0.4f, 1f))
                                                   .SetEase(Ease.Linear)
                                                   .OnComplete(() => { _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.RESOURCE_COLLECTED, true); if(element is FlyingParticleSystem) { poolWithParticles.Despawn(element); } else { pool.Despawn(element); } })
                                   ).SetEase(Ease.Linear);
        }

        Sequence InsertEntranceAnimation(Sequence sequence, FlyingIcon element, float delay)
        {
            // From() makes the icon grow from zero to its spawn scale during its start delay.
            return sequence.Insert(0f, TweenFactory.UISequence().Insert(0f, element.transform.DOScale(0f, delay).From()));
        }

        /// <summary>
        /// X drifts sideways to a random point while Y pops up quickly and then bounces back down
        /// to the start height. Fast mode uses 0.3s and 0.05s; slow mode uses 0.8s and 0.1s. The
        /// bounce ends at delay + 0.35 or delay + 0.9.
        /// </summary>
        Sequence InsertBouncingAnimation(Sequence sequence, FlyingIcon element, Vector3 fromInWorld, bool isFast,  ref float delay)
        {
            var targetInWorld = GetBounceCoordinates(fromInWorld, isFast);
            var subSequence = TweenFactory.UISequence();
            if(isFast)
            {
                subSequence.Insert(delay, element.transform.DOMoveX(targetInWorld.x, 0.3f).SetEase(Ease.OutSine));
                subSequence.Insert(delay, element.transform.DOMoveY(targetInWorld.y, 0.05f).SetEase(Ease.OutSine));
                subSequence.Insert(delay + 0.05f, element.transform.DOMoveY(fromInWorld.y, 0.3f).SetEase(Ease.OutBounce));
            }
            else
            {
                subSequence.Insert(delay, element.transform.DOMoveX(targetInWorld.x, 0.8f).SetEase(Ease.OutSine));
                subSequence.Insert(delay, element.transform.DOMoveY(targetInWorld.y, 0.1f).SetEase(Ease.OutSine));
                subSequence.Insert(delay + 0.1f, element.transform.DOMoveY(fromInWorld.y, 0.8f).SetEase(Ease.OutBounce));
            }
            
            // The sub-sequence is inserted at delay, so its duration equals the absolute end time,
            // which callers then use as the flight's start.
            delay = subSequence.Duration(true);
            return sequence.Insert(0f, subSequence);
        }

        /// <summary>
        /// Plays the sound and despawns the icon at startTime. particlesActive must match the pool
        /// the icon was spawned from.
        /// </summary>
        Sequence InsertFinishAnimation(Sequence sequence, float startTime, FlyingIcon element, bool particlesActive, ParticleSystem impactParticleSystem = null)
        {
            sequence.InsertCallback(startTime, () => {
                _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.RESOURCE_COLLECTED, true);
                if(particlesActive)
                {
                    poolWithParticles.Despawn(element);
                }
                else
                {
                    pool.Despawn(element);
                }
            }
            );

            if(impactParticleSystem != null)
            {
                sequence.InsertCallback(startTime, () => {
                    // Stopping first restarts the impact effect, with its children, from the
                    // beginning on every icon's arrival, even if it is still playing.
                    impactParticleSystem.Stop();
                    impactParticleSystem.Play(true);
                }
                );
            }

            return sequence;
        }

        static Sequence GetEmptyStartSequence()
        {
            // Not recyclable, so DOTween will not reuse this Sequence object for another tween
            // once it has been killed.
            return TweenFactory.UISequence().SetRecyclable(false).SetAutoKill(true);
        }

        /// <summary>
        /// Offsets are fractions of the screen in pixels. Small bounces move X by 10–25% of the
        /// width and Y by 3–9% of the height; large ones by 15–35% and 5–15%. X goes left or right
        /// at random and is clamped to 5–95% of the width. Example: width 1000, start x 900, offset
        /// +300 gives 1200, clamped to 950.
        /// </summary>
        Vector3 GetBounceCoordinates(Vector3 fromInWorld, bool areSmaller)
        {
            var fromOnScreen = cam.WorldToScreenPoint(fromInWorld);
            float xDistance = 0f;
            float yDistance = 0f;
            if(areSmaller)
            {
                xDistance = (0.1f + UnityEngine.Random.value * 0.15f) * Screen.width;
                yDistance = (0.03f + UnityEngine.Random.value * 0.06f) * Screen.height;
            }
            else
            {
                xDistance = (0.15f + UnityEngine.Random.value * 0.2f) * Screen.width;
                yDistance = (0.05f + UnityEngine.Random.value * 0.1f) * Screen.height;
            }
            xDistance = UnityEngine.Random.value > 0.5f ? xDistance * -1 : xDistance * 1;
            var bouncedX = Mathf.Clamp(fromOnScreen.x + xDistance, Screen.width * 0.05f, Screen.width * 0.95f);
            return cam.ScreenToWorldPoint(new Vector3(bouncedX, fromOnScreen.y + yDistance, 1f));
        }

        public Coroutine AnimateFlyingIcon(SingleIconAnimationType singleFlyingIconType, Sprite sprite, Vector2 from, Vector2 to, Quaternion startRotation, float duration, float delay = 0f)
        {
            // Runs on this MonoBehaviour; delay is only used by DirectFly.
            return StartCoroutine(AnimateIconRoutine(singleFlyingIconType, sprite, from, to, startRotation, duration, delay));
        }

        public Coroutine AnimateDailyChallengeItem(GameplayResultsParameters.DailyChallengeItem dailyChallengeItem, Vector2 from, Vector2 to)
        {
            // When the item was not found, no icon is spawned and null is returned instead of a
            // Coroutine.
            if(dailyChallengeItem.wasItemFound)
            {
                var icon = _dailyChallengeItemDescriptionsConfig.GetDescriptionByIndex(dailyChallengeItem.objectiveIndex).hudIcon;
                return StartCoroutine(AnimateIconRoutine(SingleIconAnimationType.CurveFly, icon, from, to, Quaternion.identity, 0.75f));
            }
            return null;
        }

        /// <summary>
        /// Spawns one plain icon, applies the starting rotation, builds the chosen sequence and
        /// yields until it completes. An unknown type logs an error and waits on an empty sequence.
        /// </summary>
        IEnumerator AnimateIconRoutine(SingleIconAnimationType singleFlyingIconType, Sprite sprite, Vector2 from, Vector2 to, Quaternion startRotation, float duration, float delay = 0f)
        {
            var fromInWorld = cam.ScreenToWorldPoint(new Vector3(from.x, from.y, 1f));
            var toInWorld = cam.ScreenToWorldPoint(new Vector3(to.x, to.y, 1f));
            var element = SpawnAndSetUpElement(sprite, fromInWorld, false);
            element.transform.rotation = startRotation;
            Sequence sequence = TweenFactory.UISequence();
            switch(singleFlyingIconType)
            {
                case SingleIconAnimationType.DirectFly:
                    sequence = DirectFlySequence(element, toInWorld, duration, delay);
                    break;
                case SingleIconAnimationType.RotatingFly:
                    sequence = RotatingFlySequence(element, toInWorld, duration);
                    break;
                case SingleIconAnimationType.CurveFly:
                    sequence = CurveFlySequence(element, toInWorld, duration);
                    break;
                default:
                    SBDebug.LogError("No known single icon animation found for type", singleFlyingIconType.ToString());
                    break;
            }
            yield return sequence.WaitForCompletion();

        }

        /// <summary>
        /// Straight-line flight with the sound at the start and a 1.5x scale pulse peaking halfway.
        /// </summary>
        Sequence DirectFlySequence(FlyingIcon element, Vector3 toInWorld, float duration, float delay)
        {
            return TweenFactory.UISequence().InsertCallback(delay, () => {
                _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.RESOURCE_COLLECTED, true);
            }
            ).Insert(delay, element.transform.DOMove(toInWorld, duration))
                 .Insert(delay, element.transform.DOScale(1.5f * _originalIconScale, duration / 2f))
                 .Insert(delay + duration / 2f, element.transform.DOScale(_originalIconScale, duration / 2f)).OnComplete(() => pool.Despawn(element));
        }

        /// <summary>
        /// Absolute scale 0.5, twice the base. The mismatched X and Y eases curve the path, and
        /// FastBeyond360 keeps all 1000° of spin about Z instead of taking the shortest turn.
        /// </summary>
        Sequence RotatingFlySequence(FlyingIcon element, Vector3 toInWorld, float duration)
        {
            element.transform.localScale = 0.5f * Vector3.one;
            return TweenFactory.UISequence().Insert(0, element.transform.DOMoveX(toInWorld.x, duration).SetEase(Ease.OutSine))
                                     .Insert(0, element.transform.DOMoveY(toInWorld.y, duration).SetEase(Ease.InSine))
                                     .Insert(0, element.transform.DOLocalRotate(Vector3.forward * 1000, duration, RotateMode.FastBeyond360))
                                     .OnComplete(() => pool.Despawn(element));
        }

        /// <summary>
        /// Pops from 0.5 to 0.55 scale over 0.2s, then over duration turns back to zero rotation,
        /// undoing startRotation, while curving to the target. Total length is duration + 0.2s.
        /// </summary>
        Sequence CurveFlySequence(FlyingIcon element, Vector3 toInWorld, float duration)
        {
            element.transform.localScale = 0.5f * Vector3.one;
            return TweenFactory.UISequence().Insert(0, element.transform.DOScale(Vector3.one * 0.55f, 0.2f))
                                     .Insert(0.2f, element.transform.DOLocalRotate(Vector3.zero, duration, RotateMode.Fast).SetEase(Ease.InSine))
                                     .Insert(0.2f, element.transform.DOMoveX(toInWorld.x, duration).SetEase(Ease.OutSine))
                                     .Insert(0.2f, element.transform.DOMoveY(toInWorld.y, duration).SetEase(Ease.InSine))
                                     .OnComplete(() => pool.Despawn(element));
        }

        /// <summary>
        /// Parents the icon under this root and resets scale, position and sprite before showing
        /// it.
        /// </summary>
        FlyingIcon SpawnAndSetUpElement(Sprite sprite, Vector3 fromInWorld, bool withParticles)
        {
            var element = (withParticles) ? poolWithParticles.Spawn(transform) : pool.Spawn(transform);
            element.transform.localScale = _originalIconScale;
            element.transform.position = fromInWorld;
            element.image.sprite = sprite;
            element.gameObject.SetActive(true);
            if(withParticles)
            {
                (element as FlyingParticleSystem).PlayParticles();
            }
            return element;
        }

        void SwapFromAndTo(ref Vector3 from, ref Vector3 to)
        {
            var temp = to;
            to = from;
            from = temp;
        }

        Vector2 GetScreenDeviation()
        {
            // Random direction with a length of 0 to 10% of the screen width, in pixels.
            return UnityEngine.Random.Range(0f, Screen.width * 0.1f) * UnityEngine.Random.insideUnitCircle.normalized;
        }

        /// <summary>
        /// The angle is measured counterclockwise from +X in the XY plane and z is kept. Example:
        /// center (0,0,1), 90°, distance 0.8 gives (0, 0.8, 1) up to float error.
        /// </summary>
        private Vector3 GetPositionAroundCircle(Vector3 center, float angleInDegrees, float distance = 1f)
        {
            Vector2 result = new Vector2(center.x, center.y);
            float angleInRadians = angleInDegrees * Mathf.Deg2Rad;
            result += new Vector2(Mathf.Cos(angleInRadians), Mathf.Sin(angleInRadians)) * distance;
            return new Vector3(result.x, result.y, center.z);
        }

        /// <summary>
        /// Flight styles used internally by AnimateIconsSequence; the public methods choose one.
        /// </summary>
        enum MultiIconAnimationType
        {
            SqueezeFly,
            CurveFly,
            FadeOut,
            CurveCircleFly
        }

        /// <summary>
        /// Styles for AnimatePhasedIconSequence, which reports impact timing.
        /// </summary>
        public enum MultiPhasedIconAnimationType
        {
            CircleUnwind,
            CircleFly
        }

        /// <summary>
        /// Styles for AnimateIconRoutine.
        /// </summary>
        public enum SingleIconAnimationType
        {
            DirectFly,
            RotatingFly,
            CurveFly
        }

    }
}
