/*
 * Shows one wheel segment's reward and animates it. SetupWithReward runs first: it stores the
 * index and reward type, picks the icon, fills the normal and doubled amount labels, and hides the
 * doubled one. PlayFlashAnimation pops the icon and flashes particles. CreateDoubleRewardSequence
 * later swaps the normal label for the doubled one.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
	public class SpinningWheelSegmentBehaviour : MonoBehaviour
	{
		public RewardItemDescriptionConfig rewardDescriptionConfig;
		public Image icon;
		public TextMeshProUGUI amountLabel;
		public TextMeshProUGUI doubleAmountLabel;
		public ParticleSystem flashParticleSystem;

		private RewardItemType _segmentRewardType;
		
		public int Index { get; private set; }
		
		public virtual void SetupWithReward(int index, WheelSegmentData segmentData)
		{
			Index = index;

			
			var rewardItemConfig = segmentData.reward;
			_segmentRewardType = rewardItemConfig.GetRewardType();
			// For collectable rewards with an unrolled type, the icon uses the unrolled type,
			// while _segmentRewardType keeps the original type that GetRewardType returns.
			var rewardType = _segmentRewardType;
			if (RewardItemTypeHelper.IsCollectable(rewardType) &&
			    rewardItemConfig.HasUnrolledRewardType())
			{
				rewardType = rewardItemConfig.GetUnrolledRewardType();
			}
			var descriptionEntry = rewardDescriptionConfig.GetDescriptionForRewardItemType(rewardType);
			
			icon.sprite = descriptionEntry.GetSpriteForWheelRarity(segmentData.rarity);

			if (amountLabel != null && doubleAmountLabel != null)
			{
				// Doubled amount, e.g. 15 becomes 30; for unlimited lives both labels use the
				// localized minutes format instead of a bare number.
				var doseAmount = rewardItemConfig.amount * 2;
				if (rewardItemConfig.GetRewardType() == RewardItemType.UnlimitedLives)
				{
					amountLabel.text = L.Format(LocaKeys.WHEEL_minutes_of_life_wheel, rewardItemConfig.amount.ToString());
					
					doubleAmountLabel.text = L.Format(LocaKeys.WHEEL_minutes_of_life_wheel, doseAmount.ToString());
				}
				else
				{
					amountLabel.text = rewardItemConfig.amount.ToString();
					
					doubleAmountLabel.text = doseAmount.ToString();
				}

				// Hidden until CreateDoubleRewardSequence activates it.
				doubleAmountLabel.gameObject.SetActive(false);
			}
		}

		public virtual Coroutine PlayFlashAnimation()
		{
			return StartCoroutine(FlashAnimationRoutine());
		}

		protected IEnumerator FlashAnimationRoutine()
		{
			// Stopping first restarts the burst even if it is still playing.
			flashParticleSystem.Stop(true);
			flashParticleSystem.Play(true);
			
			// The icon grows to double scale in 0.05s, then settles back over 0.2s; the routine
			// finishes only once the particles have finished.
			yield return TweenFactory.UISequence()
				.Append(icon.transform.DOScale(2f, 0.05f).SetEase(Ease.InOutSine)).WaitForCompletion();
			yield return TweenFactory.UISequence()
				.Append(icon.transform.DOScale(1f, 0.2f).SetEase(Ease.InOutSine)).WaitForCompletion();
			
			yield return new WaitForParticleSystem(flashParticleSystem, true);
		}
		
		public RewardItemType GetRewardType()
		{
			return _segmentRewardType;
		}

		public Tween CreateDoubleRewardSequence(int index)
		{
			doubleAmountLabel.gameObject.SetActive(true);
			
			var sequence = TweenFactory.UISequence();
			sequence.Insert(0, amountLabel.transform.DOScale(0f, 0.3f).SetEase(Ease.InBack));
			// Staggers segments by index: index 3 waits 0.6s after the 0.3s shrink, so segments
			// flash in turn with an index-based pitch.
			sequence.AppendInterval(index * 0.2f);
			sequence.AppendCallback(() =>
			{
				flashParticleSystem.Play(true);
				AudioEngine.Instance.PlaySFX(Sounds.AdWheel.DOUBLE_REWARD, false, 0, PitchHelper.GetPitch(index), 1f, false);
			});
			// From() grows the doubled label from zero to its current scale.
			sequence.Append(
				doubleAmountLabel.transform.DOScale(0f, 0.3f)
					.SetEase(Ease.OutBack)
					.From()
			);
			return sequence;
		}
		
	}
}
