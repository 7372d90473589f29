/*
 * Shared base for the extras-tab buttons. It forwards click callbacks to the Unity button and
 * hides the notification badge on wake. Subclasses use it to lock the button with a coming-soon
 * subtitle or to show a badge count.
 */
using System;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.city
{
    public class BaseMapUIExtrasButton : MonoBehaviour
    {
        [Header("Base")]
        [UsedImplicitly]
        public Button button;
        [UsedImplicitly]
        public TextMeshProUGUI subTitleLabel;

        [Header("Notification")]
        public Image notificationIcon;
        public TextMeshProUGUI notificationLabel;

        public void AddButtonListener(Action action)
        {
            button.AddClickListener(action);
        }

        [UsedImplicitly]
        protected void Awake()
        {
            SetNotificationCount(0);
        }

        /// <summary>
        /// Only locking writes the subtitle. Unlocking leaves the current text, so callers set
        /// their own subtitle afterwards when they need one.
        /// </summary>
        protected void SetLocked(bool isLocked)
        {
            button.interactable = !isLocked;

            if (isLocked)
            {
                subTitleLabel.text = L.Format(LocaKeys.SETTINGS_tab_extras_comingsoon);
            }
        }

        protected void SetNotificationCount(int count)
        {
            notificationIcon.gameObject.SetActive(count > 0);
            // A count of 0 or 1 shows "!" and a larger count shows the number, e.g. 5 shows "5".
            // At 0 the icon is hidden anyway.
            notificationLabel.text = count <= 1 ? "!" : count.ToString();
        }
    }
}
