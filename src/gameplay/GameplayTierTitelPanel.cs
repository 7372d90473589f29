/*
 * Fills the gameplay header with the localized level title and shows either the tier row or a
 * no-tiers placeholder. In the tier row, the first path.tier paw icons show their "on" variant and
 * the rest show their "off" variant.
 */
using TMPro;
using UnityEngine;
using fenlevio.city;

namespace fenlevio.gameplay {
    public class GameplayTierTitelPanel : MonoBehaviour {
        public TextMeshProUGUI levelNumberText;
        public GameObject tierPanel;
        public GameObject tierPanelNoTiers;

        [Space] public GameObject[] tierPawIconsOn;
        public GameObject[] tierPawIconsOff;

        private const int NUM_TIERS = 3;
        
        public void SetupHeader(TierPath path, string levelNumberText, bool showTiers) {
            this.levelNumberText.text = L.Format(LocaKeys.GAMEPLAY_pause_dialog_level_header, levelNumberText);
            tierPanel.gameObject.SetActive(showTiers);
            tierPanelNoTiers.gameObject.SetActive(!showTiers);
            if(showTiers) {
                for(int i = 0; i < NUM_TIERS; i++) {
                    // Example: with path.tier 2, indices 0 and 1 are on and index 2 is off. Both
                    // icon arrays need at least NUM_TIERS entries.
                    bool isActivated = i < path.tier;
                    tierPawIconsOn[i].SetActive(isActivated);
                    tierPawIconsOff[i].SetActive(!isActivated);
                }
            }
        }

    }
}
