/*
 * Holds a hint label and an animated loading label. SetHintText hides the hint label for null or
 * empty text, and otherwise shows it with the given text.
 */
using TMPro;
using UnityEngine;

namespace fenlevio.application
{
	public class CityArtLoadingScreenAnimatorTextPanel : MonoBehaviour
	{
		public TextMeshProUGUI hintLabel;
		public AnimatedLoadingLabel loadingLabel;
		public void SetHintText(string localizedText)
		{
			if (string.IsNullOrEmpty(localizedText))
			{
				hintLabel.gameObject.SetActive(false);
			}
			else
			{
				hintLabel.gameObject.SetActive(true);
				hintLabel.text = localizedText;
			}
		}
	}
}
