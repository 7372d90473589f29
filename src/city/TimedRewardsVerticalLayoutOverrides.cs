/*
 * Switches a rewards box between a one-row and a two-row layout, depending on whether the second
 * row has any active child. It applies the matching spacing, padding, width expansion and sparkle
 * radii to the GlowAndSparkleEffect components under each row. ExecuteInEditMode lets the
 * component run in the editor as well. UpdateVerticalLayout has to be called after children are
 * toggled for the layout to follow.
 */
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.city {
    [ExecuteInEditMode]
    public class TimedRewardsVerticalLayoutOverrides : MonoBehaviour
    {
        public HorizontalLayoutGroup firstRow;
        public HorizontalLayoutGroup secondRow;

        // for that case that the rewards box have only 1 row with 5 rewards
        [Header("One Row Case")]
        public int oneRowSpacing;

        /// <summary>
        /// Padding used for both rows in the one-row case.
        /// </summary>
        public RectOffset defaultRowPadding;

        // for that case that the rewards box have two rows, the first with 3 rewards and the second with 2 rewards
        [Header("Two Rows Case")]
        public int twoRowsSpacing;
        public RectOffset firstRowPadding;
        public RectOffset secondRowPadding;

        /// <summary>
        /// These radii are copied onto the sparkle effects under the rows, chosen by layout case.
        /// </summary>
        public float oneRowSparkleAreaMinRadius = 0.5f;
        public float oneRowSparkleAreaMaxRadius = 1.0f;
        public float twoRowsSparkleAreaMinRadius = 0.5f;
        public float twoRowsSparkleAreaMaxRadius = 1.0f;

        public void UpdateVerticalLayout()
        {
            // Checks activeSelf on each child, so one enabled child is enough to show the second
            // row. With no children, the second row stays hidden.
            var childCount = secondRow.transform.childCount;
            var shouldActivateSecondRow = false;
            for (var i = 0; i < childCount; ++i) {
                var child = secondRow.transform.GetChild(i);
                if (child.gameObject.activeSelf) {
                    shouldActivateSecondRow = true;
                }
            }

            secondRow.gameObject.SetActive(shouldActivateSecondRow);

            // Reads activeSelf right after setting it, so this branch follows
            // shouldActivateSecondRow.
            if (secondRow.gameObject.activeSelf) {
                firstRow.spacing = twoRowsSpacing;
                secondRow.spacing = twoRowsSpacing;
                firstRow.padding = firstRowPadding;
                secondRow.padding = secondRowPadding;
                UpdateSparkleEffect(firstRow.gameObject, twoRowsSparkleAreaMinRadius, twoRowsSparkleAreaMaxRadius);
                UpdateSparkleEffect(secondRow.gameObject, twoRowsSparkleAreaMinRadius, twoRowsSparkleAreaMaxRadius);
                // In two rows the children keep their own widths, while the single row stretches
                // them to fill.
                firstRow.childForceExpandWidth = false;
                secondRow.childForceExpandWidth = false;
            }
            else {
                // second row is not active so the first row should contain all rewards
                firstRow.spacing = oneRowSpacing;
                // The hidden second row still receives the one-row spacing and padding, but its
                // sparkle radii and childForceExpandWidth keep their earlier values.
                secondRow.spacing = oneRowSpacing;
                firstRow.padding = defaultRowPadding;
                secondRow.padding = defaultRowPadding;
                UpdateSparkleEffect(firstRow.gameObject, oneRowSparkleAreaMinRadius, oneRowSparkleAreaMaxRadius);
                firstRow.childForceExpandWidth = true;
            }
        }

        void UpdateSparkleEffect(GameObject parent, float areaMin, float areaMax)
        {
            // GetComponentsInChildren without arguments skips inactive objects, so sparkles under
            // hidden children keep their old radii.
            var glowAndSparkleEffects = parent.GetComponentsInChildren<GlowAndSparkleEffect>();

            foreach (var glowAndSparkleEffect in glowAndSparkleEffects) {
                glowAndSparkleEffect.sparkleAreaMinRadius = areaMin;
                glowAndSparkleEffect.sparkleAreaMaxRadius = areaMax;
            }
        }
    }
}
