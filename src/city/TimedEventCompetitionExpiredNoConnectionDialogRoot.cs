/*
 * Shows a dialog for a competition event with the event's round icon and two choices, reconnect
 * reported as Ok and close as Cancel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class TimedEventCompetitionExpiredNoConnectionDialogRoot : AnimatedModalSceneRoot
    {
        public Button closeButton;
        public Button reconnectButton;
        public Image eventIcon;

        [Inject]
        protected TimedEventsContentModel _timedEventsContentModel;

        public void Configure(CompetitionTimedEvent timedEvent)
        {
            // Looked up synchronously by event type and content id, unlike the other competition
            // dialogs here, which load their theme in a coroutine.
            var theme = _timedEventsContentModel.GetBasicThemeDescriptionConfig(timedEvent.Type, timedEvent.config.contentId);
            eventIcon.sprite = theme.roundIcon;
        }

        protected override void HandleAwake()
        {
            base.HandleAwake();
            closeButton.AddClickListener(HandleCloseButton);
            reconnectButton.AddClickListener(HandleReconnectButton);
        }

        private void HandleReconnectButton()
        {
            Dismiss(DefaultModalUserAction.Ok);
        }

        private void HandleCloseButton()
        {
            Dismiss(DefaultModalUserAction.Cancel);
        }
    }
}
