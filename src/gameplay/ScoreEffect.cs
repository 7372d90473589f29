/*
 * Shows a running score number whose colour and size follow the total, then reveals it with a
 * scale punch and hides it again. StartEffect zeroes the total and both waits, adds the first
 * score and starts a coroutine that waits, shows and punches the label, waits again and hides it.
 * Each UpdateScore call resets both waits to the full duration, so a stream of scores keeps
 * putting off the reveal or the hiding.
 */
namespace fenlevio.gameplay
{
	using System.Collections;
	using DG.Tweening;
	using foundation;
	using TMPro;
	using UnityEngine;

	public class ScoreEffect : MonoBehaviour
	{
		public TextMeshPro label;
		public Gradient pointsToColor;
		public AnimationCurve pointsToSize;

		private float _animationDelay;
		private float _animationCompleteDelay;

		private const float ANIMATION_DURATION = 0.5f;

		public int TotalScore { get; private set; }

		public Coroutine StartEffect(ScoreEffectsEngine.EarnedScoreVO score)
		{
			TotalScore = 0;
			_animationDelay = 0f;
			_animationCompleteDelay = 0f;

			UpdateScore(score);

			return StartCoroutine(DelayedAnimation());
		}

		public void UpdateScore(ScoreEffectsEngine.EarnedScoreVO scoreVO)
		{
			TotalScore += scoreVO.score;
			label.text = TotalScore.ToString();
			label.color = GetColor();

			// Resetting both waits here also lets a score that arrives after the reveal keep the
			// label on screen for another full duration.
			_animationDelay = ANIMATION_DURATION;
			_animationCompleteDelay = ANIMATION_DURATION;

			// If a punch is already playing, it is jumped to its end and restarted at the new size
			// and vibrato.
			if (DOTween.IsTweening(label.transform, false))
			{
				DOTween.Kill(label.transform, true);
				PlayAnimation();
			}
		}

		public Vector3 GetCurrentScoreExtent()
		{
			var scale = GetScoreScale(TotalScore);
			return new Vector3(scale * label.rectTransform.rect.width, scale * label.rectTransform.rect.height);
		}

		public float GetScoreScale(int points)
		{
			// The curve and the gradient both read points per thousand, so 500 points evaluates at
			// 0.5.
			return pointsToSize.Evaluate(points / 1000f);
		}

		private void Awake()
		{
			// The label stays hidden until the coroutine's first wait runs out.
			label.gameObject.SetActive(false);
		}

		private IEnumerator DelayedAnimation()
		{
			while (_animationDelay > 0f)
			{
				_animationDelay -= Time.deltaTime;
				yield return null;
			}

			label.gameObject.SetActive(true);
			PlayAnimation();

			while (_animationCompleteDelay > 0f)
			{
				_animationCompleteDelay -= Time.deltaTime;
				yield return null;
			}
			label.gameObject.SetActive(false);
		}

		private void PlayAnimation()
		{
			label.transform.localScale = Vector3.one * GetScoreScale(TotalScore);
			var sequence = TweenFactory.GameplaySequence();

			// Vibrato is a hundredth of the total, capped at 10: 350 points gives 3 and 1500 gives
			// 10.
			sequence.Append(
				label.transform.DOPunchScale(Vector3.one * 0.5f, ANIMATION_DURATION, Mathf.Min(Mathf.FloorToInt(TotalScore / 100f), 10), 0.5f));
		}

		private Color GetColor()
		{
			return pointsToColor.Evaluate(TotalScore / 1000f);
		}
	}
}
