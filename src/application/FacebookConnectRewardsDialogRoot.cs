/*
 * Modal dialog that offers the Facebook connection reward. It reads the amount from config after
 * construction, writes it into the label when the open animation is built, and on claim runs the
 * bonus command and dismisses itself. Its open and close sequences add fades of the dark
 * background and rays, all starting at time zero alongside the base animation.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation; 

namespace fenlevio.application { 

    public class FacebookConnectRewardsDialogRoot : AnimatedModalSceneRoot {
        [Inject]
        protected CommandFactory _commandFactory;
        [Inject]
        protected ConfigService _configService;
        
        #region Inspector properties
        public Button claimButton;
        public TextMeshProUGUI label;

        [Header("Animation")]
        public Image darkBackground;
        public Image darkRays;
        #endregion

        private int _rewardAmount;

        public FacebookConnectRewardsDialogRoot() {}

        public override void OnPostConstruct() {
            claimButton.AddClickListener(HandleClaimButtonClicked);

            // The open sequence writes this cached value into the label, so OnPostConstruct has to
            // run before CreateOpenSequence.
            _rewardAmount = _configService.GetConfig<GeneralConfig>().facebookConnectionBonusConfig.rewardAmount;
        }

        private void HandleClaimButtonClicked() {
            _commandFactory.Get<FacebookClaimBonusCommand>().Execute();

            Dismiss();
        }

        protected override Sequence CreateOpenSequence() {
            Sequence sequence = base.CreateOpenSequence();
            
            label.text = _rewardAmount.ToString();
            // Both fades take 0.3 seconds from the sequence start: the background goes to 0.7
            // alpha and the rays to 0.04. The close sequence fades both back to 0.
            return sequence.Insert(0.0f, darkBackground.DOFade(0.7f, 0.3f))
                .Insert(0.0f, darkRays.DOFade(0.04f, 0.3f));
        }

        protected override Sequence CreateCloseSequence() {
            return base.CreateCloseSequence().Insert(0.0f, darkBackground.DOFade(0.0f, 0.3f))
                .Insert(0.0f, darkRays.DOFade(0.0f, 0.3f));
        }

        
    }
}
