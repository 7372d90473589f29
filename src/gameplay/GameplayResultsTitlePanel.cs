/*
 * Sets the results header to the localized level title using the start parameters' level number
 * text; without start parameters the label keeps whatever text it already had.
 */
namespace fenlevio.gameplay {
    using config;
    using application;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class GameplayResultsTitlePanel : MonoBehaviour {
        public Image objectiveIcon;
        public TextMeshProUGUI titleLabel;

        public ObjectiveDescriptionsConfig objectiveDescriptionsConfig;

        public void ConfigureTitleToLevel(GameplayResultsParameters data) {
            if (data.startParameters != null) {
                titleLabel.text = L.Format(
                    LocaKeys.GAMEPLAY_results_dialog_header,
                    data.startParameters.levelNumberText);
            }
        }
    }
}
