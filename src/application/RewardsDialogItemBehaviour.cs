/*
 * Drives one reward slot in the rewards dialog: ConfigureWithRewardItemConfig sets the icon and
 * amount label, while the other methods add the jump-in tween, the doubled-amount effect and the
 * flash that reveals an unrolled collectable. A revealable item first shows the icon of its
 * unrolled type with an empty label. FlashAnimationRoutine then swaps in the real type's icon and
 * amount and sets _isRevealed, after which UpdateRewardAmountText shows collectable amounts
 * instead of blanks. The flash starts right away when there is no open-box phase; otherwise the
 * caller triggers it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using fenlevio.foundation;

namespace fenlevio.application 
{

	public class RewardsDialogItemBehaviour : MonoBehaviour 
	{					
		public CanvasGroup canvasGroup;
		public Image icon;

		public TextMeshProUGUI amount;
		public TextMeshProUGUI doubleAmount;

		public RewardItemDescriptionConfig rewardItemDescriptionConfig;

		public ParticleSystem doubleParticleSystem; 	
		public ParticleSystem flashParticleSystem;

		private RewardItemConfig _rewardItemConfig;
		/// <summary>
		/// Stays false until the flash routine swaps in the real sprite; while false, collectables
		/// with an unrolled type get an empty label.
		/// </summary>
		private bool _isRevealed;
		/// <summary>
		/// Set only in configuration for collectables that have an unrolled type;
		/// FlashRevealUnrolledType does nothing unless it is true.
		/// </summary>
		private bool _isRevealable;

		public void ConfigureWithRewardItemConfig(RewardItemConfig rewardItemConfig, HatIconDescriptionConfig hatIconDescriptionConfig = null, bool hasOpenBoxPhase = false)
		{
			_rewardItemConfig = rewardItemConfig;
			if(rewardItemConfig.IsHat)
			{
				if(hatIconDescriptionConfig == null)
				{
					// Returns early, leaving the icon and label as they were in the prefab.
					SBDebug.LogError("A hat icon description config is required to display hats", rewardItemConfig.itemId);
					return;
				}
				amount.text = L.Format(LocaKeys.COLLECTIONS_tooltip_description);
				icon.sprite = hatIconDescriptionConfig.icon;
				return;
			}

			RewardItemType rewardItemType = rewardItemConfig.GetRewardType ();
			if (RewardItemTypeHelper.IsCollectable (rewardItemType) && rewardItemConfig.HasUnrolledRewardType ()) 
			{
				rewardItemType = rewardItemConfig.GetUnrolledRewardType ();
				_isRevealable = true;
				// The coroutine waits at least one second before changing anything, so the
				// UpdateRewardAmountText call below blanks the label first and the reveal then
				// fills it in.
				if(!hasOpenBoxPhase)
				{
					FlashRevealUnrolledType ();
				}
			}

			icon.sprite = rewardItemDescriptionConfig.GetDescriptionForRewardItemType(rewardItemType).normalSprite;

			UpdateRewardAmountText();
		}
			

		/// <summary>
		/// Snaps to the given world position, then within 0.3s slides to local x 0 while hopping to
		/// local y 100 in 0.1s and bouncing back to y 0, fading in from transparent over the first
		/// 0.1s.
		/// </summary>
		public Tween CreateJumpInFromPositionAnimation( Vector3 position )
		{
			Sequence UIAnimation = TweenFactory.UISequence();
			UIAnimation.InsertCallback ( 0, () => 
				{
					canvasGroup.transform.position = position;
				} );

			UIAnimation.Insert (0, canvasGroup.transform.DOLocalMoveX(0, 0.3f));
			UIAnimation.Insert (0, canvasGroup.transform.DOLocalMoveY(100, 0.1f).SetEase(Ease.OutQuad));
			UIAnimation.Insert (0.1f, canvasGroup.transform.DOLocalMoveY(0, 0.2f).SetEase(Ease.OutBounce));

			UIAnimation.Insert (0, canvasGroup.DOFade(0, 0.1f).From());
			return UIAnimation;
		}
			
		public void ShowDoubleEffect()
		{
			// Hats have no amount to double, so nothing happens for them.
			if (!_rewardItemConfig.IsHat)
			{
				if (doubleParticleSystem != null)
				{
					doubleParticleSystem.Play (true);
				}
				else
				{
					SBDebug.LogWarning ("Unable to play double effect for reward item.", "No particle system found.");				
				}

				UpdateRewardAmountText (true);

				AudioEngine.Instance.PlaySFX(Sounds.UI.REWARD_HIGHLIGHT);
			}
		}

		/// <summary>
		/// Hides both labels, then shows exactly one; a doubled amount falls back to the normal
		/// label when there is no double label.
		/// </summary>
		private void UpdateRewardAmountText(bool isDouble = false)
		{
			amount.enabled = false;

			if (doubleAmount != null) 
			{
				doubleAmount.enabled = false;
			}

			TextMeshProUGUI labelToUpdate = amount;

			if (isDouble) 
			{
				if (doubleAmount != null) 
				{
					labelToUpdate = doubleAmount;
				} 
				else 
				{
					SBDebug.LogWarning ("Unable to update item for double reward.", "Item has no double reward label.");
				}
			}

			labelToUpdate.enabled = true;

			int rewardAmount = _rewardItemConfig.amount;
			if (isDouble) 
			{
				rewardAmount *= 2;
			}

			if (_rewardItemConfig.GetRewardType () == RewardItemType.UnlimitedLives || _rewardItemConfig.GetRewardType () == RewardItemType.CoffeeRush || _rewardItemConfig.IsTimedReward)
			{
				int rewardTimeMinutes = rewardAmount;
				// The amount is read as minutes; from 180 up it is shown in rounded hours, so 200
				// becomes 3 hours and a doubled 120 (240) becomes 4 hours, while 170 stays in
				// minutes.
				if (rewardTimeMinutes >= 3 * 60)
				{
					int rewardTimeHours = Mathf.RoundToInt (rewardTimeMinutes / 60f);
					labelToUpdate.text = L.Format (LocaKeys.GENERAL_timed_reward_label_h_space, rewardTimeHours.ToString ());
				} 
				else 
				{					
					labelToUpdate.text = L.Format (LocaKeys.GENERAL_timed_reward_label_min, rewardTimeMinutes.ToString ());
				}
			}
			else if(_rewardItemConfig.GetRewardType () == RewardItemType.QuestCollectible)
			{
				labelToUpdate.text = L.Format (LocaKeys.GENERAL_x_label, rewardAmount.ToString ());
			}
			else if (RewardItemTypeHelper.IsCollectable (_rewardItemConfig.GetRewardType ()) ) 
			{
				CollectionsRarity rarity = CollectionsConfigHelper.GetCollectionsRarity (_rewardItemConfig.GetRewardType ());

				if (_rewardItemConfig.HasUnrolledRewardType () && !_isRevealed) 
				{
					labelToUpdate.text = string.Empty;
				} 
				else 
				{
					labelToUpdate.text = LocalizationHelpers.GetCollectionRewardKey (rewardAmount, rarity);
				}
			}
			else 
			{
				labelToUpdate.text = rewardAmount.ToString ();
			}
		}
	

		public void FlashRevealUnrolledType(float delay = 0)
		{
			if (_isRevealable) 
			{
				StartCoroutine (FlashAnimationRoutine(delay));
			}
		}
	
		protected IEnumerator FlashAnimationRoutine(float delay = 0)
		{
			flashParticleSystem.Stop (true);
			// Uses realtime, so the delay is not affected by time scale.
			yield return new WaitForSecondsRealtime (1f + delay);

			flashParticleSystem.Play (true);

			yield return TweenFactory.UISequence ().Append (icon.transform.DOScale (2f, 0.05f).SetEase (Ease.InOutSine)).WaitForCompletion ();

			// The icon is swapped while scaled up to 2x and is then scaled back to 1x, which hides
			// the change inside the pop.
			RewardItemType rewardType = _rewardItemConfig.GetRewardType ();
			icon.sprite = rewardItemDescriptionConfig.GetDescriptionForRewardItemType(rewardType).normalSprite;

			int rewardAmount = _rewardItemConfig.amount;
			CollectionsRarity rarity = CollectionsConfigHelper.GetCollectionsRarity(_rewardItemConfig.GetRewardType());
			// Writes the normal label directly, not through UpdateRewardAmountText.
			amount.text = LocalizationHelpers.GetCollectionRewardKey (rewardAmount, rarity);

			_isRevealed = true;
			yield return TweenFactory.UISequence ().Append (icon.transform.DOScale (1f, 0.2f).SetEase (Ease.InOutSine)).WaitForCompletion ();

			// Keeps the coroutine alive until the flash particles have finished.
			yield return new WaitForParticleSystem (flashParticleSystem, true);
		}
	}
}
