/*
 * Fills a scroll list with one toggle per supported language and marks the current one. It
 * dispatches the language of any toggle that is switched on, and scrolls so the current language
 * is near view.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using Alsanor.Foundation.Json;

using fenlevio.foundation;

namespace fenlevio.city {
	public class MapSettingsLanguagePanel : MonoBehaviour {

		public ButtonSignal<LocalizationConstants.Language> languageSelectedSignal = new ButtonSignal<LocalizationConstants.Language>();

		public ScrollRect scrollRect;
		public RectTransform content;
		public MapSettingsLanguagePanelToggle togglePrefab;

		public void Configure( List<LocalizationConstants.Language> supportedLanguages, LocalizationConstants.Language currentLanguage) {
			foreach (var language in supportedLanguages) {
				var toggle = Instantiate(togglePrefab);
				toggle.transform.SetParent(content, false);
				toggle.SetLanguage(language);
				toggle.SetSelected(language == currentLanguage);
				// Added after SetSelected, so the initial selection does not dispatch. Only
				// switching on dispatches; switching off is ignored.
				toggle.toggle.onValueChanged.AddListener((isOn) => {
					if (isOn) {
						languageSelectedSignal.Dispatch(toggle.Language);
					}
				});
			}

			// The prefab is hidden only after cloning, so the clones keep the active state they
			// were created with.
			togglePrefab.gameObject.SetActive(false);

			float verticalScrollPos;
			if (supportedLanguages.Count > 0) {
				var index = supportedLanguages.IndexOf(currentLanguage);
				// For example, index 1 of 4 gives 1 - 1/4 = 0.75, and index 0 gives 1, the top.
				verticalScrollPos = 1.0f - ((float)index / (float)supportedLanguages.Count);
				scrollRect.verticalNormalizedPosition = verticalScrollPos;
			} else {
				SBDebug.LogError("Supported languages list shouldn't be empty!");
			}
		}
	}
}
