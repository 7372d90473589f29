/*
 * Loads the credits text once. After a second with no touch or mouse press, it slowly scrolls the
 * text downward, and any press restarts that wait. Enabling the dialog returns the view to the
 * top, and disabling it clears the wait.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using fenlevio.foundation;
using fenlevio.application;
using TMPro;

namespace fenlevio.city
{
	public class MapSettingsCreditsDialogRoot : BaseMapSettingsDialogRoot
	{
		public ScrollRect scrollRect;
		public TextMeshProUGUI textBox;

		float _startScrollingCountdown;
		const float START_SCROLLING_DELAY = 1.0f;
		const float SCROLLING_SPEED = 0.01f;

		void Start()
		{
			// Expects a TextAsset named credits in a Resources folder. If it is missing, Load
			// returns null and the next line throws.
			var creditsFile = Resources.Load<TextAsset>("credits");
			textBox.text = creditsFile.text;
		}

		void OnEnable()
		{
			// reset scrollbar position
			scrollRect.verticalNormalizedPosition = 1.0f;
		}

		void OnDisable()
		{
			// reset scrollbar countdown
			_startScrollingCountdown = 0f;
		}

		void Update()
		{
			// reset scrolling countdown if user touches the screen
			if (Input.touchCount > 0 || Input.GetMouseButton(0))
			{
				_startScrollingCountdown = 0f;
				return;
			};

			// wait a moment until scrolling begins
			_startScrollingCountdown += Time.unscaledDeltaTime;

			if(_startScrollingCountdown > START_SCROLLING_DELAY) 
			{
				// The normalized position runs from 1 at the top to 0 at the bottom. At 0.01 per
				// second a full pass takes about 100 seconds, and the position is clamped at 0.
				// Unscaled time keeps it moving even when the time scale is zero.
				var value = Mathf.Max(0f, scrollRect.verticalNormalizedPosition - SCROLLING_SPEED * Time.unscaledDeltaTime);
				scrollRect.verticalNormalizedPosition = value;
			}
		}
	}
}
