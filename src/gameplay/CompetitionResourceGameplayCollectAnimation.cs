/*
 * Shows one collected resource: the icon pops in, a count label rises and fades, then the object
 * glides to its parent's local origin while shrinking. Call Configure before Play, which runs for
 * about 1.3 s.
 */
using System.Collections;
using DG.Tweening;
using fenlevio.foundation;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.gameplay
{
	public class CompetitionResourceGameplayCollectAnimation : MonoBehaviour
	{
		public Image           icon;
		public TextMeshProUGUI amountLabel;

		public void Configure(Sprite iconSprite, int amount)
		{
			icon.sprite      = iconSprite;
			amountLabel.text = L.Format(LocaKeys.GENERAL_x_label, L.FormatNumber(amount));
		}
		
		public Coroutine Play() => StartCoroutine(PlayRoutine());

		private IEnumerator PlayRoutine()
		{
			// The From tweens animate toward these values, and a pooled instance would otherwise
			// keep the half scale and hidden label left by its last run.
			icon.color                     = Color.white;
			icon.transform.localScale      = Vector3.one;
			amountLabel.alpha              = 1;

			var sequence = TweenFactory.GameplaySequence();
			
			sequence.Insert(0, icon.DOFade(0, 0.2f).From());
			sequence.Insert(0, icon.transform.DOScale(0, 0.2f).SetEase(Ease.OutBack).From());
			
			sequence.Insert(0, amountLabel.transform.DOLocalMoveY(100f, 0.3f).SetEase(Ease.OutBack).From(true));
			sequence.Insert(0,    DOTween.To(() => amountLabel.alpha, a => amountLabel.alpha = a, 0, 0.2f).From());
			sequence.Insert(0.8f, DOTween.To(() => amountLabel.alpha, a => amountLabel.alpha = a, 0, 0.2f));

			// Different eases on x and y bend the path to local (0, 0) into a curve.
			sequence.Insert(1f, transform.DOLocalMoveX(0, 0.3f).SetEase(Ease.OutQuad));
			sequence.Insert(1f, transform.DOLocalMoveY(0, 0.3f).SetEase(Ease.InQuad));
			sequence.Insert(1f, icon.transform.DOScale(0.5f, 0.2f));

			yield return sequence.WaitForCompletion();
		}
	}
}
