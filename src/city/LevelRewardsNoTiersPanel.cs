/*
 * Shows the coin reward for a level without tiers, or a tick and a completed label once the tier
 * is beaten. Configure must run before CreateAnimation, because the animation reads the stored
 * beaten flag to decide which elements to animate.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class LevelRewardsNoTiersPanel : MonoBehaviour
	{
		public Image coinIcon;
		public Image tickIcon;
		public TextMeshProUGUI headlineText;
		public TextMeshProUGUI completedText;
		public TextMeshProUGUI coinsAmountText;
		bool _isTierBeaten;

		public void Configure(int coinsAmount, bool isTierBeaten)
		{
			_isTierBeaten = isTierBeaten;

			coinsAmountText.gameObject.SetActive(isTierBeaten == false);
			if (!isTierBeaten)
			{
				coinsAmountText.text = L.FormatNumber(coinsAmount);
			}

			tickIcon.gameObject.SetActive(isTierBeaten);

			// A beaten tier dims the headline to half opacity.
			headlineText.alpha = isTierBeaten == false ? 1 : 0.5f;
			completedText.gameObject.SetActive(isTierBeaten);
		}

		public Tween CreateAnimation()
		{
			var animations = TweenFactory.UISequence();
			animations.Insert(0, headlineText.transform.DOLocalMoveY(-50, 0.3f).From().SetRelative());
			// A generic getter and setter tween fades the text alpha up from 0 to the value
			// Configure set, either 1 or 0.5.
			animations.Insert(0, DOTween.To(() => headlineText.alpha, (x) => headlineText.alpha = x, 0, 0.3f).From());

			if (_isTierBeaten)
			{
				animations.Insert(0.1f, completedText.transform.DOScale(2, 0.4f).From().SetEase(Ease.OutBack));
				animations.Insert(0.1f, DOTween.To(() => completedText.alpha, (x) => completedText.alpha = x, 0, 0.3f).From());
			}

			animations.Insert(0.1f, coinIcon.DOFade(0, 0.3f).From());
			animations.Insert(0.1f, coinIcon.transform.DOLocalMoveY(-50, 0.3f).From().SetRelative());

			// The coin amount animates only when the tier is not beaten, matching Configure, which
			// hides it otherwise.
			if (!_isTierBeaten)
			{
				animations.Insert(0.15f, coinsAmountText.transform.DOLocalMoveY(-50, 0.3f).From().SetRelative());
				animations.Insert(0.15f, DOTween.To(() => coinsAmountText.alpha, (x) => coinsAmountText.alpha = x, 0, 0.3f).From());
			}

			if (_isTierBeaten)
			{
				// The tick draws in last, filling from 0 starting at 0.3 s.
				animations.Insert(0.3f, tickIcon.DOFillAmount(0, 0.2f).From());
			}
			return animations;
		}
	}
}
