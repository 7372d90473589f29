/*
 * Modal dialog that shows the reward won on the wheel, with a claim button that plays a sound and
 * dismisses it. Configure stores the reward and the double flag and swaps the header for the
 * double banner. CreateOpenSequence then fills the reward item and, when doubled, pops the banner
 * in, so Configure must run before the dialog opens.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class WheelRewardsDialogRoot : AnimatedModalSceneRoot
    {
        public Button claimButton;
        public SpinningWheelRewardItemBehaviour rewardItem;
        public Transform doubleRewardBanner;
        public TextMeshProUGUI headerLabel;
        
        [Inject] protected IAudioEngine _audioEngine;

        private WheelSegmentData _adWheelRewardData;
        private bool _isDoubleRewardActive;

        public override void OnPostConstruct()
        {
            // Registers the claim handler once after the dialog is built.
            claimButton.AddClickListener(HandleClaimButtonClicked);
        }

        private void HandleClaimButtonClicked()
        {
            _audioEngine.PlaySFX(Sounds.AdWheel.BUTTON_CLAIM, false);
            Dismiss();
        }

        public void Configure(WheelSegmentData adWheelRewardData, bool isDoubleRewardActive)
        {
            _adWheelRewardData = adWheelRewardData;
            _isDoubleRewardActive = isDoubleRewardActive;

            // Exactly one of the header and the double-reward banner is shown.
            headerLabel.gameObject.SetActive(!isDoubleRewardActive);
            doubleRewardBanner.gameObject.SetActive(isDoubleRewardActive);
        }

        protected override Sequence CreateOpenSequence()
        {
            var seq = base.CreateOpenSequence();
            // The reward is shown here, not in Configure, so the values from Configure must
            // already be set.
            rewardItem.SetReward(_adWheelRewardData, _isDoubleRewardActive);
            if (_isDoubleRewardActive)
            {
                // 0.1 s into the opening, the banner scales up from zero with an overshoot.
                seq.Insert(0.1f,
                    doubleRewardBanner.DOScale(0f, 0.3f)
                        .From().SetEase(Ease.OutBack));
            }

            return seq;
        }
    }
}
