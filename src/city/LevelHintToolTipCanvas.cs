/*
 * Shows a row of sprite images cloned from a hidden template and exposes its four buttons as
 * signals. Awake hides the template and binds each signal to its button, so the signals fire on
 * clicks. SetupWithSprites can be called again: each call destroys the images from the previous
 * call before cloning the template once per sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Signals;

namespace fenlevio.city
{
	/// <summary>
	/// Level hint tool tip canvas which can hold multiple example building sprites for the player
	/// to better understand what they need to build at the next level.
	/// </summary>
	public class LevelHintToolTipCanvas : MonoBehaviour
	{
		public ButtonSignal closeButtonPressedSignal = new ButtonSignal();
		public ButtonSignal playButtonPressedSignal = new ButtonSignal();
		public ButtonSignal prevButtonPressedSignal = new ButtonSignal();
		public ButtonSignal nextButtonPressedSignal = new ButtonSignal();

		public Button closeButton;

		public Button playButton;

		public Button prevButton;

		public Button nextButton;
		public Image elementPrefab;

		private readonly List<Image> _elements = new List<Image>();

		private void Awake()
		{
			elementPrefab.gameObject.SetActive(false);

			closeButtonPressedSignal.BindToButton(closeButton);
			playButtonPressedSignal.BindToButton(playButton);
			prevButtonPressedSignal.BindToButton(prevButton);
			nextButtonPressedSignal.BindToButton(nextButton);
		}

		/// <summary>
		/// Clones are placed under the template's parent with their local transform kept, so they
		/// sit alongside the template. Unity's Destroy removes the old images at the end of the
		/// frame.
		/// </summary>
		public void SetupWithSprites(List<Sprite> sprites)
		{
			foreach (Image element in _elements)
			{
				Destroy(element.gameObject);
			}
			_elements.Clear();

			foreach (Sprite sprite in sprites)
			{
				var elementInstance = Instantiate(elementPrefab);
				elementInstance.transform.SetParent(elementPrefab.transform.parent, false);
				elementInstance.sprite = sprite;
				elementInstance.gameObject.SetActive(true);

				_elements.Add(elementInstance);
			}
		}

		public void SetShowPrevNextButtons(bool shouldShow)
		{
			prevButton.gameObject.SetActive(shouldShow);
			nextButton.gameObject.SetActive(shouldShow);
		}
	}
}
