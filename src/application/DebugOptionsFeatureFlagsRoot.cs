/*
 * Shows each public field of FeatureFlagsConfig as a toggle row in this modal, reading each flag's
 * current value by reflection from the config that the injected ConfigService returns. Start
 * builds all rows once and wires the dismiss button to close the modal.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class DebugOptionsFeatureFlagsRoot : ModalSceneRoot
	{
        public Button dismissButton;
        public RectTransform content;
        public DebugOptionsFeatureFlagsToggle togglePrefab;

        [Inject]
		protected ConfigService _configService;


        protected void Start()
		{
            dismissButton.onClick.AddListener(HandleDismissButtonPressed);

			FeatureFlagsConfig featureFlags = _configService.GetConfig<FeatureFlagsConfig>();
            FieldInfo[] featureFlagFieldNames = typeof(FeatureFlagsConfig).GetFields();

            // Walks the fields from last to first, and each clone is appended under content.
            for (int i = featureFlagFieldNames.Length - 1; i >= 0; --i)
            {
                FieldInfo featureFlagField = featureFlagFieldNames[i];
                DebugOptionsFeatureFlagsToggle flagToggle = Instantiate(togglePrefab);

                flagToggle.transform.SetParent(content, false);

                // Every public field of FeatureFlagsConfig must be a bool, or this cast throws.
                bool value = (bool) featureFlagField.GetValue(featureFlags);
                flagToggle.SetupWithFlagKey(featureFlagField.Name, value);
            }

            // Hides the template after cloning.
            togglePrefab.gameObject.SetActive(false);
        }

        protected void HandleDismissButtonPressed()
        {
            Dismiss();
        }
	}
}
