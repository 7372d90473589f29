/*
 * Holds the label CharacterSpeechFullScreenRoot fills and reveals page by page.
 */
using UnityEngine;

using UnityEngine.UI;
using TMPro;


namespace fenlevio.application
{
	public class CharacterSpeechFullScreenSpeechBubble : MonoBehaviour
	{
		public TextMeshProUGUI label;
	}
}
