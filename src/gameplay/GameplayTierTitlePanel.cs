/*
 * Builds the level header. It shows the level number, optionally as "x of y", and either tier paw
 * icons or a no-tiers panel. It also shows an overlay image only when a sprite is supplied.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.city;

namespace fenlevio.gameplay
{
		public class GameplayTierTitlePanel : MonoBehaviour
		{
				public TextMeshProUGUI levelNumberText;
				public GameObject tierPanel;
				public GameObject tierPanelNoTiers;

				public Image tierPanelOverlayImage;

				[Space]
				public GameObject[] tierPawIconsOn;

				public GameObject[] tierPawIconsOff;

				private const int NUM_TIERS = 3;

				public struct Config
				{
						public TierPath path;
						public string levelNumber;
						public string maxlevelNumber;
						public bool hasTiers;
						public Sprite overlayImage;
				}

				public void SetupHeader(Config config)
				{
						string levelText = config.levelNumber;
						// A null or empty maxlevelNumber leaves just the level number, with no
						// "of" part.
						if (!string.IsNullOrEmpty (config.maxlevelNumber)) {
								levelText = L.Format(LocaKeys.GENERAL_x_of_y_label, levelText, config.maxlevelNumber);
						}
						levelNumberText.text = L.Format (LocaKeys.GAMEPLAY_pause_dialog_level_header, levelText);
						tierPanel.SetActive (config.hasTiers);
						tierPanelNoTiers.SetActive(!config.hasTiers);

						// The overlay object is shown only when a sprite is given, so a null
						// sprite hides it.
						tierPanelOverlayImage.gameObject.SetActive(config.overlayImage != null);
						tierPanelOverlayImage.sprite = config.overlayImage;

						if (config.hasTiers) {
								for (int i = 0; i < NUM_TIERS; ++i) {
										// Paws below the path's tier are lit. Tier 2 lights paws 0
										// and 1 and leaves paw 2 off. Both paw arrays need at
										// least NUM_TIERS entries.
										bool pawIsOn = i < config.path.tier;
										tierPawIconsOn [i].SetActive (pawIsOn);
										tierPawIconsOff [i].SetActive (!pawIsOn);
								}
						}
				}
		}
}
