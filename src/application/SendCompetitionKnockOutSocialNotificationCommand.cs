/*
 * Sends the competition knock-out social push to a receiver and passes the sender's name as the
 * template's username variable.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.application {
    public class SendCompetitionKnockOutSocialNotificationCommand : BaseCommand {
        [Inject]
        protected ISocialPushService _socialPushService;

        public void Execute(string receiverSbsUserId, string senderName) {
            Dictionary<string, string> vars = new Dictionary<string, string>();
            vars.Add(SocialPushConstants.NotificationArguments.USERNAME, senderName);
            // When SocialPushService is the implementation, the push is sent only while SBS
            // authentication holds. Otherwise it logs a warning and the push is dropped.
            _socialPushService.Send(receiverSbsUserId, SocialPushConstants.NotificationTemplates.COMPETITION_X_KNOCKED_YOU_OUT_OF_TOP_TEN, vars);
        }
    }
}
