/*
 * Sets a UI Text and, when its preferred width exceeds the rect width, trims the end and appends
 * an ellipsis.
 */
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio
{
	public class TextTruncateBehaviour : MonoBehaviour
	{
		public Text textLabel;

		public void SetText(string text)
		{
			textLabel.text = text;
			if (IsTextTooLong())
			{
				// Example: a 10-character string becomes 8 characters plus the ellipsis (9). Each
				// loop pass removes five characters and re-appends the ellipsis, giving 5, and the
				// loop stops at 5 characters or fewer.
				textLabel.text = textLabel.text.Remove(textLabel.text.Length - 2) + "…";
				while (IsTextTooLong() && textLabel.text.Length > 5)
				{
					textLabel.text = textLabel.text.Remove(textLabel.text.Length - 5) + "…";
				}
			}
		}

		private bool IsTextTooLong()
		{
			float preferredTextWidth = LayoutUtility.GetPreferredWidth(textLabel.rectTransform);
			float currentWidth = textLabel.rectTransform.rect.width;

			return preferredTextWidth > currentWidth;
		}
	}
}
