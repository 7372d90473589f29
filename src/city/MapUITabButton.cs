/*
 * Represents one map UI tab button. A click dispatches its tab through buttonSignal, a reusable
 * fade sequence shows or hides the active icon, and SetNotificationCount drives the badge.
 * MapUIRoot subscribes to the signal, plays the activate and deactivate animations, and pushes the
 * counts.
 */
using DG.Tweening;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class MapUITabButton : MonoBehaviour
    {
        public MapUIRoot.Tab tab;
        public readonly ButtonSignal<MapUIRoot.Tab> buttonSignal = new ButtonSignal<MapUIRoot.Tab>();
        public Button button;
        public Image notificationBadge;
        public Image activeIcon;
        public TextMeshProUGUI notificationLabel;

        private Sequence _activationSequence;

        [UsedImplicitly]
        protected void Awake()
        {
            SetNotificationCount(0);
            button.AddClickListener(HandleButtonTap);
            // Built paused with auto-kill off. From() makes forward play fade the icon in from 0
            // over 0.1s, and backward play fades it out again, so one sequence serves both states.
            _activationSequence = TweenFactory.UISequence()
                .Append(activeIcon.DOFade(0, 0.1f).SetEase(Ease.Linear).From()).Pause()
                .SetAutoKill(false);
        }

        private void HandleButtonTap()
        {
            buttonSignal.Dispatch(tab);
        }

        public void PlayActivateAnimation()
        {
            _activationSequence.PlayForward();
        }

        public void PlayDeactivateAnimation()
        {
            _activationSequence.PlayBackwards();
        }

        public void SetNotificationCount(int notificationCount)
        {
            var enableNotificationCount = notificationCount > 0;
            notificationBadge.enabled = enableNotificationCount;
            notificationLabel.enabled = enableNotificationCount;
            // A count of 0 or less hides the badge, 1 shows "!", and higher counts show the
            // number; for example, 4 shows "4".
            notificationLabel.text = notificationCount <= 1 ? "!" : notificationCount.ToString();
        }
    }
}
