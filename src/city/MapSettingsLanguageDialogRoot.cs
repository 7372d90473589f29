/*
 * Builds the language picker. It creates one toggle per supported language under the scroll
 * content, marks the current one, and writes the preferred language as soon as a toggle turns on.
 * It then hides the template prefab and scrolls so the current language is roughly in view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using fenlevio.application;
using Object = UnityEngine.Object;

namespace fenlevio.city
{
    public class MapSettingsLanguageDialogRoot : BaseMapSettingsDialogRoot
    {
        public ScrollRect scrollRect;
        public RectTransform content;
        public MapSettingsLanguagePanelToggle togglePrefab;

        public void Configure(List<LocalizationConstants.Language> supportedLanguages, LocalizationConstants.Language currentLanguage)
        {
            foreach (var language in supportedLanguages)
            {
                var toggle = Object.Instantiate(togglePrefab);
                toggle.transform.SetParent(content, false);
                toggle.SetLanguage(language);
                toggle.SetSelected(language == currentLanguage);
                toggle.toggle.onValueChanged.AddListener(isOn =>
                {
                    if (isOn)
                    {
                        // Only the toggle being switched on writes the preference, so the toggle
                        // being switched off in the same group change is ignored.
                        LocalizationService.Instance.PreferredLanguage = toggle.Language;
                    }
                });
            }

            // hide the prefab
            togglePrefab.gameObject.SetActive(false);

            // Ensure the selected language prefab is in view.
            if (supportedLanguages.Count > 0)
            {
                // The scroll position runs from 1 at the top to 0 at the bottom, so the selected
                // entry's fraction of the list is subtracted from 1. Example: with 4 languages and
                // the current one at index 1, the position is 1 - 1/4 = 0.75.
                var vPos = 1 - supportedLanguages.IndexOf(currentLanguage) / (float)supportedLanguages.Count;
                scrollRect.verticalNormalizedPosition = vPos;
            }
            else 
            {
                SBDebug.LogError("Supported languages list shouldn't be empty!", null);
            }
        }
    }
}
