/*
 * Overlay modal that explains one timed reward. OnPostConstruct makes both the fullscreen button
 * and the ok button dismiss it. Configure records the reward type, then fills the title and
 * description from the localization helpers and the icon from the description config.
 */
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application {
    public class TimedRewardTooltipRoot : AnimatedModalSceneRoot {
        [Space]
        public Button fullscreenButton;
        public Button okButton;

        [Space]
        public Image rewardIconImage;
        public TMPro.TextMeshProUGUI titleLabel;
        public TMPro.TextMeshProUGUI descriptionLabel;

        [Inject] protected ITimedRewardService _timedRewardService;
        [Inject] protected ITimedRewardDescriptionConfig _descriptionConfig;

        private TimedRewardType _rewardType;

        public override ModalSceneType ModalSceneType => ModalSceneType.Overlay;

        public void Configure(TimedRewardType rewardType) {
            // The three updates below all read _rewardType, so it is stored before them.
            _rewardType = rewardType;
            UpdateTitleLabelText();
            UpdateDescriptionLabelText();
            UpdateIconImage();
        }

        public override void OnPostConstruct() {
            fullscreenButton.AddClickListener(Dismiss);
            okButton.AddClickListener(Dismiss);
        }

        private void UpdateIconImage() {
            // The icon comes from the reward's description entry, the same source the list rows
            // use for their icons.
            TimedRewardDescriptionConfigEntry descriptionConfigEntry = _descriptionConfig.GetConfigTimedRewardItemType(_rewardType);
            rewardIconImage.sprite = descriptionConfigEntry.iconSprite;
        }

        private void UpdateTitleLabelText() {
            titleLabel.text = LocalizationHelpers.GetTimedRewardTitle(_rewardType);
        }

        private void UpdateDescriptionLabelText() {
            descriptionLabel.text = LocalizationHelpers.GetTimedRewardTooltipDescription(_rewardType);
        }
	}
}
