/*
 * Drives one tier row of a level rewards panel. Configure sets visibility, sprites, text, opacity
 * and a looping shine from the tier's state, then stores that state. CreateAnimation later builds
 * an entrance sequence whose tweens depend on the stored state and on which icons Configure left
 * active, so Configure must run first. The highlight methods play an icon's highlight animation
 * only while that highlight is active in the hierarchy.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
    public class LevelRewardsPanelTierItem : MonoBehaviour
    {
        public enum State
        {
            None,
            Completed,
            Current,
            Locked,
        }

        /// <summary>
        /// Configure indexes this config's entries with the daily challenge objective id to fetch
        /// the start gameplay icon.
        /// </summary>
        public DailyChallengeItemDescriptionsConfig dailyChallengeItemDescriptionsConfig;
        /// <summary>
        /// Supplies the power-up icon shown in the competition multiplier row.
        /// </summary>
        public PowerUpDescriptionConfig powerUpDescriptionConfig;

        /// <summary>
        /// GetCoinsSpriteForTier picks one of these three sprites by tier.
        /// </summary>
        public Sprite smallCoinsIcon;
        public Sprite mediumCoinsIcon;
        public Sprite largeCoinsIcon;

        public CanvasGroup canvasGroup;
        public TextMeshProUGUI tierNameText;
        public TextMeshProUGUI tierNameCompletedText;
        public TextMeshProUGUI completedText;
        public TextMeshProUGUI coinsAmountText;
        public Image background;
        public Image backgroundShine;
        /// <summary>
        /// The shine moves to this local position in the looping tween that plays on the current
        /// tier.
        /// </summary>
        public Transform backgroundShineTarget;
        public Image completedBackground;
        public Image completedBackgroundShine;
        /// <summary>
        /// The completed animation sweeps its shine to this local position.
        /// </summary>
        public Transform completedBackgroundShineTarget;

        public Image dailyChallengeIcon;
        public Image builderIcon;
        public Image checkmarkIcon;
        public Image coinsIcon;

        public GameObject dailyChallengeObject;
        public GameObject builderObject;

        public ResourceListElementHighlight dailyChallengeIconHighlight;
        public ResourceListElementHighlight builderIconHighlight;

        /// <summary>
        /// Hidden at the start of every Configure call, and shown only for the current tier when
        /// competition data is passed.
        /// </summary>
        public GameObject competitionResourceMulitplierObject;
        public Image competitionPowerupImage;
        public Image competitionResourceImage;
        public TextMeshProUGUI competitionResourceMultiplierLabel;
        public ResourceListElementHighlight competitionResourceMultiplierHighlight;

        /// <summary>
        /// Configure writes this state, and CreateAnimation reads it to choose which tweens to add.
        /// </summary>
        private State _currentState;

        /// <summary>
        /// Tier is 1-based. When hasDailyChallengeIcon is true, dailyChallengeObjectiveId must be a
        /// valid index into dailyChallengeItemDescriptionsConfig.entries, because it is used
        /// directly.
        /// </summary>
        public void Configure(
            int tier, State state, int coinsAmount, 
            bool hasBuilderIcon, bool hasDailyChallengeIcon, int dailyChallengeObjectiveId,
            LevelRewardsPanel.LevelRewardsCompetitionResourceVo competitionResourceVo = null) {

            _currentState = state;

            // A completed tier swaps the regular background for the completed background,
            // completed text and completed title.
            bool isCompleted = state == State.Completed;
            completedBackground.gameObject.SetActive(isCompleted);
            completedText.gameObject.SetActive(isCompleted);
            tierNameCompletedText.gameObject.SetActive(isCompleted);
            background.gameObject.SetActive(!isCompleted);

            // The current tier gets a background 9% larger and an endless shine loop. Each 3.5
            // second cycle waits 3 seconds, then moves the shine to its target over 0.5 seconds.
            if (state == State.Current) {
                background.transform.localScale = background.transform.localScale * 1.09f;
                TweenFactory.UISequence()
                    .Insert(3f, backgroundShine.transform
                        .DOLocalMove(backgroundShineTarget.localPosition, 0.5f)
                        .SetEase(Ease.Linear)
                    ).SetLoops(-1);
            }

            tierNameText.gameObject.SetActive(!isCompleted);
            coinsAmountText.gameObject.SetActive(!isCompleted);

            coinsAmountText.text = L.FormatNumber(coinsAmount);
            coinsIcon.sprite = GetCoinsSpriteForTier(tier);

            builderObject.SetActive(hasBuilderIcon);
            dailyChallengeObject.SetActive(hasDailyChallengeIcon);
            if (hasDailyChallengeIcon) {
                // This reads entries directly, without GetDescriptionByIndex and its fallback to
                // entry 0.
                dailyChallengeIcon.sprite = dailyChallengeItemDescriptionsConfig.entries[dailyChallengeObjectiveId].startGameplayIcon;
            }

            // Hidden first, so the row can only stay visible when this call shows it again.
            competitionResourceMulitplierObject.SetActive(false);
            if (competitionResourceVo != null && state == State.Current) {
                // tierMultipliers is zero-based while tier starts at 1, so tier 2 reads
                // tierMultipliers[1].
                int tierIndex = tier - 1;
                int resourceMultiplier = competitionResourceVo.tierMultipliers[tierIndex];
                competitionPowerupImage.sprite = powerUpDescriptionConfig.GetDescriptionForType(competitionResourceVo.powerUpType).icon;
                competitionResourceMulitplierObject.SetActive(true);
                competitionResourceImage.sprite = competitionResourceVo.competitionResourceIcon;
                // A multiplier of 3 is shown as "= 3".
                competitionResourceMultiplierLabel.text = "= " + resourceMultiplier;

            }

            checkmarkIcon.gameObject.SetActive(state == State.Completed);

            // A locked tier renders at 30% opacity; other states leave the group's alpha unchanged
            // here.
            if(state == State.Locked) {
                canvasGroup.alpha = 0.3f;
            }
        }

        /**
         * @returns the animation to play on the tier list item
         */
        public Tween CreateAnimation() {
            // Insert takes absolute times within the sequence, so tweens with the same offset play
            // together. Each From() tween runs from the given value back to the value Configure
            // left in place.
            var animSequence = TweenFactory.UISequence();

            switch (_currentState)
            {
                // The completed row fades in at 0s. At 0.07s the completed text fades in and
                // shrinks from double size. At 0.15s the checkmark fills and punches, and at 0.2s
                // the shine sweeps.
                case State.Completed:
                    // root
                    animSequence
                        .Insert(0f, canvasGroup.DOFade(0f, 0.15f).From())
                    ;

                    // text
                    animSequence
                        .Insert(
                            0.07f,
                            DOTween.To(
                                () => completedText.alpha,
                                (a) => completedText.alpha = a,
                                0f, 0.15f
                            ).From())
                        .Insert(
                            0.07f,
                            completedText.transform
                                .DOScale(2, 0.15f).From()
                                .SetEase(Ease.OutBack)
                        )
                    ;

                    // checkmark
                    animSequence
                        .Insert(0.15f,
                                checkmarkIcon.DOFillAmount(0f, 0.1f).From()
                                    .SetEase(Ease.Linear)
                        )
                        .Insert(0.15f,
                                checkmarkIcon.transform.DOPunchScale(Vector3.one * 2, 0.1f)
                                    .SetEase(Ease.Linear)
                        )
                        .Insert(
                            0.2f,
                            completedBackgroundShine.transform
                                .DOLocalMove(completedBackgroundShineTarget.localPosition, 0.1f)
                                .SetEase(Ease.Linear)
                        );
                    ;
                    break;
                // Current and Locked only fade the row in. For a locked tier that fade ends at the
                // 0.3 alpha set by Configure.
                case State.Current:
                    // root
                    animSequence
                        .Insert(0f, canvasGroup.DOFade(0f, 0.15f).From())
                    ;

                    break;
                case State.Locked:
                    // root
                    animSequence
                        .Insert(0f, canvasGroup.DOFade(0f, 0.15f).From())
                    ;

                    break;

                // None and unknown states add no row fade and only log a warning, but the shared
                // icon tweens below still run.
                case State.None:
                default:
                    SBDebug.LogWarning("Invalid display state provided for tier item", _currentState.ToString());
                    break;
            }

            // Configure hides the coins text on completed tiers, so its rise and fade are skipped
            // for them.
            if (_currentState != State.Completed)
            {
                // coins text
                animSequence
                    .Insert(0.15f,
                        DOTween.To(() => coinsAmountText.alpha,
                            (a) => coinsAmountText.alpha = a,
                            0f, 0.15f)
                            .From())
                    .Insert(0.15f, coinsAmountText.transform
                        .DOLocalMoveY(-50, 0.15f)
                        .From(true));
            }

            // daily challenge icon
            if (dailyChallengeIcon.gameObject.activeInHierarchy)
            {
                // Runs only while the icon is active in the hierarchy. From(true) treats -50 as an
                // offset, so the icon rises from 50 units below its resting place.
                animSequence
                    .Insert(0.02f, dailyChallengeIcon.transform
                        .DOLocalMoveY(-50, 0.15f)
                        .From(true));
                animSequence
                    .Insert(0.02f,
                        dailyChallengeIcon.DOFade(0f, 0.15f)
                            .From());
            }

            // builder icon
            if (builderIcon.gameObject.activeInHierarchy)
            {
                // The builder icon gets the same rise and fade as the daily icon, started at 0.07s
                // instead of 0.02s.
                animSequence
                    .Insert(0.07f, builderIcon.transform
                        .DOLocalMoveY(-50, 0.15f)
                        .From(true));
                animSequence.Insert(0.07f,
                                builderIcon.DOFade(0f, 0.15f)
                                    .From());
            }

            // coins icon
            animSequence.Insert(0.12f,
                    coinsIcon.DOFade(0f, 0.15f)
                        .From());
            // The coins icon slides in from 50 units to the right of its resting place, while it
            // fades in.
            animSequence.Insert(0.12f, coinsIcon.transform
                    .DOLocalMoveX(50f, 0.15f)
                    .From(true)); 
            
            return animSequence;
        }

        /// <summary>
        /// Plays only when the daily challenge highlight is active in the hierarchy; otherwise the
        /// call does nothing.
        /// </summary>
        public void HighlightDailyChallenge() {
            if(dailyChallengeIconHighlight.gameObject.activeInHierarchy) {
                dailyChallengeIconHighlight.PlayHighlightAnimation();
            }
        }

        /// <summary>
        /// Plays only when the builder highlight is active in the hierarchy.
        /// </summary>
        public void HighlightBuilder() {
            if(builderIconHighlight.gameObject.activeInHierarchy) {
                builderIconHighlight.PlayHighlightAnimation();
            }
        }

        /// <summary>
        /// Does nothing unless the multiplier highlight is active, and Configure shows the
        /// multiplier row only on the current tier.
        /// </summary>
        public void HighlightCompetitionResourceMulitplier() {
            if(competitionResourceMultiplierHighlight.gameObject.activeInHierarchy) {
                competitionResourceMultiplierHighlight.PlayHighlightAnimation();
            }
        }

        /// <summary>
        /// Tier 2 gets the medium icon and tier 3 the large icon. Tier 1 and every other value fall
        /// through to the small icon.
        /// </summary>
        private Sprite GetCoinsSpriteForTier(int tier) {
            Sprite res = null;
            switch(tier) {
                case 1:
                default:
                    res = smallCoinsIcon;
                    break;
                case 2:
                    res = mediumCoinsIcon;
                    break;
                case 3:
                    res = largeCoinsIcon;
                    break;
            }
            return res;
        }
    }

}
