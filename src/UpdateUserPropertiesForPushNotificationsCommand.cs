/*
 * Gathers the signed-in user's id, highest reached level and cross-device spending into one
 * dictionary and passes it to the push notification service as user properties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Services;
using static Alsanor.Services.SBS;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio {
    public class UpdateUserPropertiesForPushNotificationsCommand : BaseCommand {
        [Inject]
        protected IPushNotificationsService _pushNotificationsService;
        [Inject]
        protected UserDataModel _userDataModel;

        public void Execute() {
            Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.Ordinal);
            // The user id comes from the SBS authentication context. A null value, or one not of
            // an accepted type, is dropped later by SanitizeProperties.
            properties["sbsuserid"] = Authentication.GetUserContext().user_id;

            IUserProgressReadonly progress = _userDataModel.GetProgress();
            TierPath maxTier = progress.GetMaxTierPath();
            int maxLevel = maxTier.nodePath.ToCityAndLevel();
            properties["max_level"] = maxLevel;

            float playerSpendingValue = progress.GetSharedInventory().GetDeviceBasedPlayerSpending().GetCrossDeviceValue();
            // Rounded to int because SanitizeProperties rejects float values; for example, 12.6 is
            // sent as 13.
            properties["money_spent"] = Mathf.RoundToInt(playerSpendingValue);

            _pushNotificationsService.AddUserProperties(properties);
        }
    }
}
