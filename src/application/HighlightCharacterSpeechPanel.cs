/*
 * Fills in a highlight overlay's character speech panel: places it at an anchor, sets the
 * localized name and speech, plays a greeting sound and shows a portrait. CharacterType.None hides
 * the panel instead. Only the raccoon and beaver have a portrait and a greeting; any other type
 * logs an error for each.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
	public class HighlightCharacterSpeechPanel : MonoBehaviour
	{
		public RectTransform speechPanel;
		public TextMeshProUGUI nameLabel;
		public TextMeshProUGUI speechLabel;
		public CharacterDescriptionsConfig characterDescriptionsConfig;
		public List<RectTransform> anchors;
		public GameObject raccoonFace;
		public GameObject beaverFace;

		public void Configure(CharacterType characterType, 
		                      string characterSpeechKey,
		                      CharacterSpeechPanelLocation panelLocation)
		{
			if(characterType == CharacterType.None)
			{
				Hide();
			}
			else
			{
				Show(characterType, characterSpeechKey, panelLocation);
			}
		}

		private void Hide()
		{
			speechPanel.gameObject.SetActive(false);
		}

		private void Show(CharacterType characterType, 
		                  string characterSpeechKey, 
		                  CharacterSpeechPanelLocation panelLocation)
		{
			SetupPosition(panelLocation);
			SetupTexts(characterType, characterSpeechKey);
			PlayCharacterSalutation(characterType);
			
			// Both portraits are hidden first so at most one is visible.
			raccoonFace.SetActive(false);
			beaverFace.SetActive(false);
			
			switch (characterType)
			{
				case CharacterType.Raccoon:
					raccoonFace.SetActive(true);
					break;
				case CharacterType.Beaver:
					beaverFace.SetActive(true);
					break;
				default:
					SBDebug.LogError("This character type doesn't have portrait switch implemented yet! " + characterType);
					break;
			}
		}

		private void SetupPosition(CharacterSpeechPanelLocation panelLocation)
		{
			// The location's integer value indexes anchors, so value 2 needs at least 3 anchors.
			// Past the end, a warning is logged and the panel keeps its current position.
			int panelLocationIndex = (int) panelLocation;
			RectTransform container = null;
			if (panelLocationIndex < anchors.Count)
			{
				container = anchors[panelLocationIndex];
			}
			else
			{
				SBDebug.LogWarning("Container not found for location: " + panelLocation);
			}

			if (container != null)
			{
				speechPanel.transform.position = container.transform.position;
			}
		}

		private void SetupTexts(CharacterType characterType, string characterSpeechKey)
		{
			// Without a description the name label is emptied and a warning logged; the speech
			// text is set either way.
			var characterDescription = characterDescriptionsConfig.GetDescriptionForType(characterType);
			if (characterDescription != null)
			{
				nameLabel.text = L.Format(characterDescription.nameKey);
			}
			else
			{
				nameLabel.text = string.Empty;
				SBDebug.LogWarning("Character description not found for character: " + characterType);
			}
			speechLabel.text = L.Format(characterSpeechKey);
		}

		private void PlayCharacterSalutation(CharacterType characterType)
		{
			switch (characterType)
			{
				case CharacterType.Raccoon:
					// Picks a random variation from 0 up to, but not including,
					// RACCOON_SALUTATION_VARIATIONS.
					AudioEngine.Instance.PlaySFX(Sounds.UI.RACCOON_SALUTATION, variationIndex: Random.Range(0, Sounds.UI.RACCOON_SALUTATION_VARIATIONS));
					break;
				case CharacterType.Beaver:
					AudioEngine.Instance.PlaySFX(Sounds.UI.BEAVER_SALUTATION, false, 0, 1f, 0.7f, false);
					break;
				default:
					SBDebug.LogError("This character type doesn't have sound switch implemented yet! " + characterType);
					break;
			}
		}
	}
}
