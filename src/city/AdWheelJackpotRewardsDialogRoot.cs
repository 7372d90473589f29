/*
 * Runs the jackpot rewards dialog: a gift box shakes and bursts open, the rewards fly into their
 * slots, then the claim button appears, which plays a sound and dismisses. OnPostConstruct caches
 * the gift's resting position and hooks up the button; Configure stores the rewards and picks the
 * header and visible slots. CreateOpenSequence reads that stored data, so Configure has to come
 * before the open sequence is built.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class AdWheelJackpotRewardsDialogRoot : AnimatedModalSceneRoot
    {
        public Button claimButton;
        public List<AdWheelJackpotRewardContainerBehaviour> rewardItemContainerList;
        public TextMeshProUGUI headerLabel;
        public Transform doubleRewardBanner;

        [Header("Animation")]
        public Image giftTop;
        public Image giftBottom;
        public Image giftRays1;
        public Image giftRays2;
        public ParticleSystem starsParticleSystem;
        public Image darkBackground;
        public Image darkRays;
        public CanvasGroup claimButtonGroup;


        [Inject] protected IAudioEngine _audioEngine;
        
        /// <summary>
        /// Chooses between the double-reward banner and the plain header, and is passed on to every
        /// reward item.
        /// </summary>
        private bool _isDoubleRewardActive;
        private List<RewardItemConfig> _adWheelRewardsData;
        /// <summary>
        /// The gift top's world position, captured before any animation moves it; each reward
        /// starts its flight here.
        /// </summary>
        private Vector3 _globalGiftPosition;


        public override void OnPostConstruct()
        {
            base.OnPostConstruct();
            claimButton.AddClickListener(HandleClaimButtonClicked);
            _globalGiftPosition = giftTop.transform.position;
        }

        private void HandleClaimButtonClicked()
        {
            _audioEngine.PlaySFX(Sounds.AdWheel.BUTTON_CLAIM);
            Dismiss();
        }

        
        public void Configure(List<RewardItemConfig> adWheelRewardsData, bool isDoubleRewardActive)
        {
            _adWheelRewardsData = adWheelRewardsData;
            _isDoubleRewardActive = isDoubleRewardActive;
            
            doubleRewardBanner.gameObject.SetActive(_isDoubleRewardActive);
            headerLabel.gameObject.SetActive(!_isDoubleRewardActive);

            // All slots are hidden first so a previous configuration leaves nothing visible;
            // reward items stay hidden until the open sequence reveals them at 1.5 s.
            foreach (var container in rewardItemContainerList)
            {
                container.gameObject.SetActive(false);
                container.rewardItem.gameObject.SetActive(false);
            }

            // E.g. 3 rewards with 4 containers leave the last container hidden.
            for (var i = 0; i < Mathf.Min(_adWheelRewardsData.Count, rewardItemContainerList.Count); i++)
            {
                rewardItemContainerList[i].gameObject.SetActive(true);
            }
        }

        protected override Sequence CreateOpenSequence()
        {
            var sequence = base.CreateOpenSequence();
            if (_isDoubleRewardActive)
            {
                sequence.Insert(0.1f, doubleRewardBanner.DOScale(0f, 0.3f).From().SetEase(Ease.OutBack));
            }
            
            // Seconds: backdrop darkens at 0, gift shakes from 0.2 with the sound, swells at 1.0,
            // its lid jumps right spinning three turns at 1.3 as stars play, and all gift parts
            // fade from 1.5.
            sequence
                .Insert(0, darkBackground.DOFade(0.7f, 0.3f))
                .Insert(0, darkRays.DOFade(0.04f, 0.3f))
                .InsertCallback(0.2f, () => _audioEngine.PlaySFX(Sounds.AdWheel.JACKPOT_OPENING))
                .Insert(0.2f, giftTop.transform.DOShakeRotation(1.5f, new Vector3(0, 0, 30), 20, 90, true))
                .Insert(0.2f, giftBottom.transform.DOShakeRotation(1.5f, new Vector3(0, 0, 30), 20, 90, true))
                .Insert(1, giftTop.transform.DOScale(1.05f, 0.75f))
                .Insert(1, giftBottom.transform.DOScale(1.05f, 0.75f))
                .Insert(1.3f, giftTop.transform.DOLocalJump(new Vector3(200, 0, 0), 150f, 1, 0.7f).SetRelative())
                .Insert(1.3f, giftTop.transform.DORotate(new Vector3(0, 0, 360 * 3), 1f, RotateMode.FastBeyond360))
                .Insert(1.5f, giftTop.DOFade(0f, 0.4f))
                .Insert(1.5f, giftBottom.DOFade(0f, 0.4f))
                .Insert(1.5f, giftRays1.DOFade(0f, 0.4f))
                .Insert(1.5f, giftRays2.DOFade(0f, 0.4f))
                .InsertCallback(1.3f, PlayStarParticleSystem);

            // Only rewards that have a container in rewardItemContainerList are animated; extra
            // rewards get no slot here.
            for (var i = 0; i < Mathf.Min(_adWheelRewardsData.Count, rewardItemContainerList.Count); i++)
            {
                var rewardItem = rewardItemContainerList[i].rewardItem;
                rewardItem.SetReward(_adWheelRewardsData[i], WheelRewardRarity.SuperRare, _isDoubleRewardActive);
                
                // rewardItem is declared inside the loop, so each callback activates its own item.
                sequence.InsertCallback(1.5f, () => rewardItem.gameObject.SetActive(true));
                // Set now while the item is hidden: moving to the gift's world point and zeroing
                // local y starts it at the gift's horizontal spot on the slot's baseline.
                rewardItem.transform.position = _globalGiftPosition;

                var p = rewardItem.transform.localPosition;
                p.y = 0;
                rewardItem.transform.localPosition = p;

                // X glides to the slot centre in 0.5 s while Y hops up 200 in 0.15 s and bounces
                // back in 0.35 s, so both land at 2.0 s.
                sequence.Insert(1.5f, rewardItem.transform.DOLocalMoveX(0, .5f).SetEase(Ease.OutSine));
                sequence.Insert(1.5f, rewardItem.transform.DOLocalMoveY(200, .15f).SetEase(Ease.OutSine));
                sequence.Insert(1.5f + .15f, rewardItem.transform.DOLocalMoveY(0, .35f).SetEase(Ease.OutBounce));
                sequence.Insert(1.5f, rewardItem.transform.DOScale(.5f, .5f).From());
                sequence.Insert(1.5f, rewardItem.icon.DOFade(0, 0.2f).From());
                
                // Sparkles follow one another 0.3 s apart: slot 0 at 2.0 s, slot 3 at 2.9 s; each
                // grows 0.3 s, spins once over 0.6 s, then shrinks.
                var backSmokeDelay = 2f + .3f * i;
                sequence.Insert(backSmokeDelay, rewardItem.sparkle.transform.DOScale(0, 0.3f).From().SetEase(Ease.OutSine));
                sequence.Insert(backSmokeDelay, rewardItem.sparkle.transform.DORotate(new Vector3(0, 0, 360), 0.6f, RotateMode.FastBeyond360).SetEase(Ease.Linear));
                sequence.Insert(backSmokeDelay + .3f, rewardItem.sparkle.transform.DOScale(0, 0.3f).SetEase(Ease.InSine));
            }
            
            sequence.Insert(2.9f, claimButtonGroup.DOFade(0, 0.3f).From());
            // From(true) makes the start relative, so the button rises from 200 units below its
            // current position.
            sequence.Insert(2.9f, claimButtonGroup.transform.DOLocalMoveY(-200, 0.3f).From(true));
            
            return sequence;
        }
        
        protected override Sequence CreateCloseSequence()
        {
            return base.CreateCloseSequence()
                .Insert(0, darkBackground.DOFade(0f, 0.3f))
                .Insert(0, darkRays.DOFade(0f, 0.3f));
        }
        
        private void PlayStarParticleSystem()
        {
            starsParticleSystem.Play(true);
        }
    }
}
