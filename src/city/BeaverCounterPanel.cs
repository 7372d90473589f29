/*
 * Shows how far a building is toward its builder requirement. It has a count label, a check mark
 * once enough builders are collected, and the level range where builders are found. It also shows
 * one icon per needed builder, with collected ones first. Configure creates the icons as new
 * children of the layout group and removes the placeholder first.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using fenlevio.application;
using fenlevio.city.config;

namespace fenlevio.city
{
    public class BeaverCounterPanel : MonoBehaviour
    {
        public TextMeshProUGUI counterLabel;
        public TextMeshProUGUI locationLabel;
        public HorizontalLayoutGroup layoutGroup;
        public Image allBuildersCheck;
        public GameObject placeholderBeaver;

        public void Configure(int buildersCollected, int buildersNeeded, BuilderDescriptionConfigEntry description, IBuildersDependentConfig buildingConfig)
        {
            counterLabel.text = L.Format(LocaKeys.GENERAL_x_of_y_label, buildersCollected, buildersNeeded);
            // For example, 3 collected of 5 needed hides the check and keeps the count and
            // location labels visible. 5 of 5, or more, shows the check and hides both labels.
            var allRequirementsMet = buildersNeeded <= buildersCollected;
            allBuildersCheck.enabled = allRequirementsMet;
            counterLabel.enabled = !allRequirementsMet;

            locationLabel.text = BuildersTextHelper.GetBuildersLocationText(buildingConfig);
            locationLabel.enabled = !allRequirementsMet;

            if (placeholderBeaver != null)
            {
                Destroy(placeholderBeaver);
            }

            // Both loops share i, so the missing icons continue the numbering. With 2 collected
            // and 5 needed, icons 0–1 use the pedestal sprite and 2–4 the missing sprite. If
            // collected exceeds needed, the second loop adds nothing.
            var i = 0;
            for (; i < buildersCollected; ++i)
            {
                SetUpBeaver(true, i, description.pedestalIcon);
            }

            for (; i < buildersNeeded; ++i)
            {
                SetUpBeaver(false, i, description.missingIcon);
            }

            // Marks the panel's layout for rebuilding so the newly added icons get arranged.
            LayoutRebuilder.MarkLayoutForRebuild(transform as RectTransform);
        }

        private void SetUpBeaver(bool isCollected, int beaverNumber, Sprite icon)
        {
            // The name only labels the object in the hierarchy. The LayoutElement component lets
            // the horizontal group lay it out.
            var beaver = new GameObject((isCollected ? "Collected (" : "Missing (") + beaverNumber + ")", typeof(LayoutElement));
            beaver.transform.SetParent(layoutGroup.transform, false);
            beaver.transform.localScale = new Vector3(1f, 1f, 1f);
            var beaverImage = beaver.AddComponent<Image>();
            beaverImage.preserveAspect = true;
            beaverImage.raycastTarget = true;
            beaverImage.sprite = icon;
        }
    }
}
