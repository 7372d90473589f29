/*
 * Modal dialog that shows one wheel reward and closes when its claim button is pressed, after
 * playing a claim sound. Configure has to store the segment data before the open sequence is
 * built, because CreateOpenSequence passes that data to the reward item. The open and close
 * sequences extend the base animations, fading the dark background to 0.7 and the rays to 0.04 in
 * 0.3 seconds, and back to zero when closing.
 */
namespace fenlevio.city {
	using DG.Tweening;
	using UnityEngine;
	using UnityEngine.UI;
	using fenlevio.application;
	using fenlevio.foundation;

	public class IngameWheelRewardsDialogRoot : AnimatedModalSceneRoot {

		[Inject] protected IAudioEngine _audioEngine;

		public Button claimButton;
		public SpinningWheelRewardItemBehaviour rewardItem;

		[Header("Animation")]
		public Image darkBackground;
		public Image darkRays;

		private WheelSegmentData _adWheelRewardData;

		public override void OnPostConstruct() {
			claimButton.AddClickListener(HandleClaimButtonClicked);
		}

		private void HandleClaimButtonClicked() {
			_audioEngine.PlaySFX(Sounds.AdWheel.BUTTON_CLAIM);
			Dismiss();
		}

		public void Configure(WheelSegmentData adWheelRewardData) {
			this._adWheelRewardData = adWheelRewardData;
		}

		protected override Sequence CreateOpenSequence() {
			var sequnce = base.CreateOpenSequence();


			rewardItem.SetReward(_adWheelRewardData);

			return sequnce
				.Insert(0.0f, darkBackground.DOFade(0.7f, 0.3f))
				.Insert(0.0f, darkRays.DOFade(0.04f, 0.3f));
		}

		protected override Sequence CreateCloseSequence() {
			return base.CreateCloseSequence()
				.Insert(0.0f, darkBackground.DOFade(0.0f, 0.3f))
				.Insert(0.0f, darkRays.DOFade(0.0f, 0.3f));
		}
	}
}
