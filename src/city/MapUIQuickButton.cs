/*
 * Base quick button on the city map. It wraps a Button, a notification badge and an optional info
 * panel, and builds slide tweens for its animation container that the panel plays. Awake starts it
 * with the info hidden and the badge off.
 */
using System;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace fenlevio.city
{
    public class MapUIQuickButton : MonoBehaviour
    {
        public Button button;
        public Image badgeImage;
        public TextMeshProUGUI badgeLabel;
        public Image infoPanel;
        public TextMeshProUGUI infoLabel;

        [Header("Animation")]
        public RectTransform animationContainer;

        private const float SHOW_MOVE_DISTANCE = 750f;

        public void AddClickListener(Action action)
        {
            button.AddClickListener(action);
        }

        public void SetNotificationCount(int count)
        {
            badgeImage.gameObject.SetActive(count > 0);
            // A count of 0 or 1 shows "!" rather than the number, and 3 shows "3"; the badge is
            // hidden for 0 or below.
            badgeLabel.text = count <= 1 ? "!" : count.ToString();
        }

        public void SetInfoText(string text)
        {
            if (infoPanel != null)
            {
                // Null or empty text hides the panel; a button with no info panel only logs a
                // warning.
                if (!string.IsNullOrEmpty(text))
                {
                    infoPanel.gameObject.SetActive(true);
                    infoLabel.text = text;
                }
                else
                {
                    infoPanel.gameObject.SetActive(false);
                }
            }
            else
            {
                SBDebug.LogWarning("Attempt to set info text on a quick button without info panel.");
            }
        }

        public Tween GetShowAnimation()
        {
            return animationContainer
                .DOLocalMoveY(0f, 0.3f)
                .SetEase(Ease.OutBack);
        }

        public Tween GetHideAnimation()
        {
            // Hiding moves the container 750 units below its rest position, and showing brings it
            // back to local Y 0.
            return animationContainer
                .DOLocalMoveY(-SHOW_MOVE_DISTANCE, 0.3f)
                .SetEase(Ease.InQuad);
        }

        [UsedImplicitly]
        protected void Awake()
        {
            SetInfoText(string.Empty);
            SetNotificationCount(0);
        }
    }
}
