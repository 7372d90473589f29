/*
 * Sets up the rewards dialog and its open animation, passing reward display to RewardsPanel.
 * Configure chooses between showing rewards right away and an open-box phase, and it shows or
 * hides the claim, open and tap-to-open controls to match. With an open-box phase, either open
 * control runs a timeline that opens the box, shows the rewards with the rays, and pops in the
 * claim button. Claim dismisses the dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using fenlevio.foundation;
using Object = UnityEngine.Object;
using DG.Tweening;

namespace fenlevio.application
{
	public class RewardsDialogRoot : AnimatedModalSceneRoot 
	{	
		public RewardsPanel rewardsPanel;

		[Header("Buttons")]
		public Button claimButton;
		public Button openButton;
		public Button closedBoxTapButton;

		[Header("Animation")]
		public CanvasGroup openButtonCanvasGroup;
		public CanvasGroup claimButtonCanvasGroup;
		public Transform rays;

		[Header("Localization")]
		public TextMeshProUGUI titleLabel;

		public void Configure(List<RewardItemConfig> rewardItemList, string titleText, RewardsPanel.Config config, Dictionary<string, HatIconDescriptionConfig> hatIconDescriptionConfigs = null)
		{
			rewardsPanel.Configure (rewardItemList, config, hatIconDescriptionConfigs);

			// Listeners are added on every Configure call, so a dialog instance is expected to be
			// configured once.
			claimButton.AddClickListener (HandleClaimButton);
			openButton.AddClickListener (HandleOpenButtonClick);
			closedBoxTapButton.AddClickListener (HandleOpenButtonClick);

			claimButtonCanvasGroup.gameObject.SetActive ( !config.hasOpenBoxPhase );
			openButtonCanvasGroup.gameObject.SetActive (config.hasOpenBoxPhase);
			closedBoxTapButton.gameObject.SetActive (config.hasOpenBoxPhase);

			titleLabel.text = titleText;
			// Rays start at zero scale and only grow in when the box is opened.
			rays.localScale = new Vector3 ();
		}

		protected override Sequence CreateOpenSequence()
		{
			Sequence openSequence = base.CreateOpenSequence();
			if (rewardsPanel.HasOpenBoxPhase ()) 
			{				
				// The box animation starts 0.2s into the base open animation and overlaps it;
				// without a box phase, the rewards start only after the base animation ends.
				openSequence.Insert (0.2f, rewardsPanel.CreateBoxInSequence());	
			}
			else 
			{
				openSequence.Append (rewardsPanel.CreateShowRewardsSequence());
			}

			return openSequence;
		}

		private void HandleClaimButton()
		{
			Dismiss ();
		}
		private void HandleOpenButtonClick()
		{
			// Both open controls share this handler, so removing both listeners stops a second tap
			// from starting the sequence again.
			openButton.onClick.RemoveAllListeners ();
			closedBoxTapButton.onClick.RemoveAllListeners ();

			// Enabled at once but scaled in from 0 at the 2s mark, after the rewards and rays
			// appear at 1.5s.
			claimButtonCanvasGroup.gameObject.SetActive (true);
			Sequence sequence = TweenFactory.UISequence ();
			sequence.Insert (0, rewardsPanel.CreateOpenBoxSequence ());
			sequence.Insert (1.5f, rewardsPanel.CreateShowRewardsSequence ());

			sequence.Insert (1.5f, rays.DOScale (1, 0.1f));

			sequence.Insert (0, openButtonCanvasGroup.transform.DOScale (0, 0.1f));
			sequence.Insert (2f, claimButtonCanvasGroup.transform.DOScale (0, 0.2f).From().SetEase(Ease.OutBack));

			// Appended, so the open button is deactivated only after every inserted tween has
			// finished.
			sequence.AppendCallback ( () => 
				{
					openButtonCanvasGroup.gameObject.SetActive(false);
				});
		}
	}
}
