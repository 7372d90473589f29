/*
 * Extras button for the inbox that mirrors an inbox notification provider. Configure subscribes to
 * the provider's change signal and syncs once. Each change sets the badge and puts the count in
 * the subtitle, or clears the subtitle at zero.
 */
using JetBrains.Annotations;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class InboxMapUIExtrasButton : BaseMapUIExtrasButton
    {
        private InboxNotificationCountProvider _notificationCountProvider;

        public void Configure(InboxNotificationCountProvider notificationCountProvider)
        {
            _notificationCountProvider = notificationCountProvider;
            _notificationCountProvider.NotificationCountChangedSignal.AddListener(HandleNotificationCountChanged);

            // Initial sync, so the badge is correct before any signal fires.
            HandleNotificationCountChanged();
        }

        [UsedImplicitly]
        protected void OnDisable()
        {
            // Pairs with the subscription made in Configure, the only place one is added.
            _notificationCountProvider.NotificationCountChangedSignal.RemoveListener(HandleNotificationCountChanged);
        }

        private void HandleNotificationCountChanged()
        {
            int newNotificationCount = _notificationCountProvider.GetNotificationCount();
            SetNotificationCount(newNotificationCount);

            if (newNotificationCount > 0)
            {
                subTitleLabel.text = L.Format(LocaKeys.SETTINGS_tab_extras_count_new, newNotificationCount);
            }
            else
            {
                subTitleLabel.text = string.Empty;
            }
        }
    }
}
