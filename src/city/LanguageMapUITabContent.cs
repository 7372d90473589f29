/*
 * Language settings page that creates one toggle per supported language from a prefab and
 * preselects the preferred language. Turning a toggle on makes its language the preferred one. The
 * page then scrolls toward the selected entry and wires the back button to close the page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.city
{
    public class LanguageMapUITabContent : BaseMapUITabContent
    {
        public ScrollRect scrollRect;
        public RectTransform content;
        public MapSettingsLanguagePanelToggle togglePrefab;
        public Button backButton;

        protected override void Configure()
        {
            List<LocalizationConstants.Language> languages = LocalizationConstants.supportedLanguages;
            LocalizationConstants.Language targetLanguage = LocalizationService.Instance.PreferredLanguage;

            foreach (var language in languages)
            {
                // Each clone keeps its local layout under the content container, and each listener
                // captures its own toggle.
                MapSettingsLanguagePanelToggle toggle = Object.Instantiate(togglePrefab);
                toggle.transform.SetParent(content, false);
                toggle.SetLanguage(language);
                toggle.SetSelected(language == targetLanguage);

                toggle.toggle.onValueChanged.AddListener(isOn =>
                {
                    // Only the switch-on event acts; a toggle being turned off also fires and is
                    // ignored.
                    if (isOn)
                    {
                        LocalizationService.Instance.PreferredLanguage = toggle.Language;
                    }
                });
            }

            // The template is hidden only after cloning, so the clones keep its active state.
            togglePrefab.gameObject.SetActive(false);
            
            if (languages.Count > 0)
            {
                // The position is 1 minus index/count, e.g. index 2 of 10 gives 0.8. If the
                // preferred language is not in the list, IndexOf returns -1 and the value is 1.1.
                float verticalPosition = (1 - ((float) languages.IndexOf(targetLanguage) / (float) languages.Count));
                scrollRect.verticalNormalizedPosition = verticalPosition;
            }
            else
            {
                SBDebug.LogError("Supported languages list shouldn't be empty!");
            }

            backButton.AddClickListener(HandleDialogBackButton);
        }

        private void HandleDialogBackButton()
        {
            _contentHolder.CloseContent();
        }
    }
}
