/*
 * Shows one city badge: its icon and colour come from the description config, and a progress bar
 * is filled from the player's badge progress. Configure sets the static visuals and then calls
 * AnimationSetup. AnimationSetup builds one tween sequence for the progress fill. When a reward is
 * pending, it also starts a coroutine that adds the reward's intro tweens to that same sequence,
 * waits for the sequence to finish, and then starts an endless idle loop. Taps on the button are
 * forwarded through badgeTappedSignal, with this behaviour as the payload.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio
{
    public class CityBadgeBehaviour : MonoBehaviour
    {
        public Image icon;
        public Image progressBar;
        public Button button;
        public GameObject reward;
        public GameObject glowContainer;
        public RectTransform glowRing;
        public RectTransform glowRay;        
        public bool isInWorldHub;
        public CanvasGroup wrapper;

        [HideInInspector]
        public CityBadge badge;

        public ButtonSignal<CityBadgeBehaviour> badgeTappedSignal = new ButtonSignal<CityBadgeBehaviour>();

        private void Awake()
        {
            // The listener is attached only when a button is assigned, so a badge without a button
            // never dispatches badgeTappedSignal.
            if (button != null)
            {
                button.onClick.AddListener(
                    () => badgeTappedSignal.Dispatch(this)
                );
            }
        }

        public void Configure(CityBadge cityBadge, ICityBadgeProgressReadonly cityBadgeProgress, ICityBadgeDescriptionConfig cityBadgeDescriptionConfig)
        {
            badge = cityBadge;
            icon.sprite = cityBadgeDescriptionConfig.GetDescriptionForType(badge.type).icon;
            icon.color = cityBadgeDescriptionConfig.GetColor(badge.IsCompleted);

            var showReward = false;
            // When reward is unassigned, showReward stays false, so the glow is never toggled and
            // no reward animation is started.
            if (reward)
            {
                // The reward and glow show only for a completed badge whose reward is unclaimed,
                // and never in the world hub.
                showReward = badge.IsCompleted && !cityBadgeProgress.GetIsRewardClaimed() && !isInWorldHub;
                reward.SetActive(showReward);
                glowContainer.SetActive(showReward);
            }

            float fillAmount;
            // The bar starts at the last-seen value, so an animation can grow it to the new value.
            // For example, with needed 10 and last-seen 3, the bar starts at 0.3. When needed is
            // 0, this start value is skipped.
            if (badge.needed > 0)
            {
                fillAmount = cityBadgeProgress.GetLastSeenCollected() / (float)badge.needed;
                progressBar.fillAmount = fillAmount;
            }

            var fillAmountTarget = badge.GetNormalizedProgress();
            // The fill animates only when the badge has collected more since the player last saw
            // it, and never in the world hub.
            var shouldAnimateProgress = (badge.collected > cityBadgeProgress.GetLastSeenCollected()) && !isInWorldHub;
            AnimationSetup(shouldAnimateProgress, showReward, fillAmountTarget);
        }

        /// <summary>
        /// One sequence is shared with RewardAnimation so the reward intro can be timed after the
        /// progress fill.
        /// </summary>
        private void AnimationSetup(bool shouldAnimateProgress, bool showReward, float fillAmount)
        {
            if (shouldAnimateProgress || showReward)
            {
                var sequence = TweenFactory.UISequence().SetRecyclable(true).SetAutoKill(true);

                if (shouldAnimateProgress)
                {
                    // The fill tween starts 0.4 seconds into the sequence and runs for 0.3
                    // seconds, so it ends at 0.7 seconds.
                    sequence.Insert(0.4f, progressBar.DOFillAmount(fillAmount, 0.3f));
                }

                if (showReward)
                {
                    StartCoroutine(RewardAnimation(shouldAnimateProgress, sequence));
                }
            }

            // Without a fill animation, the bar jumps straight to the target, which overrides the
            // last-seen value set in Configure.
            if (!shouldAnimateProgress)
            {
                progressBar.fillAmount = fillAmount;
            }
        }

        private IEnumerator RewardAnimation(bool shouldAnimateProgress, Sequence sequence)
        {
            // Starting at 0.8 places the reward intro just after the fill tween ends at 0.7. With
            // no fill animation, it starts at 0.3.
            var startTime = shouldAnimateProgress ? 0.8f : 0.3f;

            // To make the animation of the reward, there are 3 operationsat the same time (the TweenFactory.UISequence() creates a sequence of operations, that will be played afterwards, at the same time)
            //  - the reward itself fades away and grows at the same time.
            //  - the ring glow fades
            //  - the ray glow fades
            // After that, there are 2 separated animations that need to happen. 
            //  - the reward loops, growing and shringing to attract attention
            //  - the I/O glows rotate
            yield return sequence.Insert(startTime, reward.GetComponent<Image>().DOFade(0f, 0.4f).From().SetEase(Ease.InBack))
                .Insert(startTime, reward.transform.DOScale(40f, 0.4f).From())
                                .Insert(startTime, glowRing.GetComponent<Image>().DOFade(0f, 0.4f).From().SetEase(Ease.InBack))
                                .Insert(startTime, glowRay.GetComponent<Image>().DOFade(0f, 0.4f).From().SetEase(Ease.InBack)).WaitForCompletion();

            // From() makes each tween run from the given value to the current one, so the reward
            // fades in from alpha 0 and shrinks from scale 40. The loop grows the reward to 1.2
            // over 0.5 seconds and back to 1 over the next 0.5 seconds, while the ring and the ray
            // turn 60 degrees in opposite directions at linear speed. SetLoops(-1) repeats the
            // loop without end.
            var rotationAmount = new Vector3(0, 0, 60);
            TweenFactory.UISequence().SetRecyclable(true).SetLoops(-1)
                .Insert(0, reward.transform.DOScale(Vector3.one * 1.2f, 0.5f))
                .Insert(0.5f, reward.transform.DOScale(Vector3.one * 1f, 0.5f))
                .Insert(0, glowRing.DORotate(rotationAmount, 1f).SetEase(Ease.Linear))
                .Insert(0, glowRay.DORotate(-rotationAmount, 1f).SetEase(Ease.Linear));
        }
    }
}
