/*
 * Debug helper that sends the competition knock-out social push to a chosen user. It uses the
 * fixed label DEBUG MENU as the sender name, so the template can be tried without a real
 * competition event.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.application {
    public class SendTestSocialPushNotificationCommand : BaseCommand {
        [Inject]
        protected ISocialPushService _socialPushService;

        public void Execute(string receiverSbsUserId) {
            Dictionary<string, string> vars = new Dictionary<string, string>();
            vars.Add(SocialPushConstants.NotificationArguments.USERNAME, "DEBUG MENU");
            _socialPushService.Send(receiverSbsUserId, SocialPushConstants.NotificationTemplates.COMPETITION_X_KNOCKED_YOU_OUT_OF_TOP_TEN, vars);
        }
    }
}
