/*
 * Drives the accept-lives button: it forwards taps through tapSignal, shows a localized
 * plus-count, toggles interactivity and the label's visibility together, and plays a one-shot hide
 * animation.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
	public class AcceptLivesButtonBehaviour : MonoBehaviour
	{
		public Image heart;
		
		public Button button;
		public CanvasGroup canvasGroup;
		public TMPro.TextMeshProUGUI amountLabel;

		public ButtonSignal tapSignal = new ButtonSignal();

		void Awake()
		{
			tapSignal.BindToButton(button);
		}
		
		public void SetAmount(int amount)
		{
			amountLabel.text = L.Format(LocaKeys.GENERAL_plus_label, L.FormatNumber(amount));
		}

		public void SetInteractable(bool isInteractable)
		{
			amountLabel.gameObject.SetActive(isInteractable);
			button.interactable = isInteractable;
		}

		public void PlayHideAnimation()
		{
			button.enabled = false;

			// Disabling the button first blocks further taps; then the group fades for 0.3 s while
			// the button slides 50 left and the heart 50 right, on unscaled time so it still plays
			// when Time.timeScale is zero.
			var sequence = DOTween.Sequence()
				.SetUpdate(true)
				.Insert(0, canvasGroup.DOFade(0f, 0.3f))
				.Insert(0, button.transform.DOLocalMoveX(-50f, 0.3f).SetRelative(true))
				.Insert(0, heart.transform.DOLocalMoveX(50f, 0.3f).SetRelative(true));
			sequence.SetAutoKill(false);
		}
	}
}
