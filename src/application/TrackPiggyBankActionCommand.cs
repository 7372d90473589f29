/*
 * Sends a piggy bank tracking event. The action is turned into a fixed string and sent with the
 * current coin amount, the configured maximum, the piggy bank number and how long the bank has
 * been at its maximum.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.application {

    public class TrackPiggyBankActionCommand : BaseCommand {
        //Dependencies
        [Inject]
        protected ITrackingService _trackingService;
        [Inject]
        protected UserDataModel _userDataModel;
        [Inject]
        protected ConfigService _configService;
        [Inject]
        protected IDateTimeService _dateTimeService;

        public enum Action {
            Open,
            AutoOpen,
            MinReached,
            TapBuy,
            Start,
        }

        public void Execute(Action action) {
            IPiggyBankProgressReadonly progress = _userDataModel.GetProgress().GetPiggyBankProgress();
            PiggyBankConfig config = _configService.GetConfig<PiggyBankConfig>();
            Dictionary<string, object> parameters = new Dictionary<string, object>(System.StringComparer.Ordinal);
            // Keys are compared ordinally and each one is added once; Add would throw on a
            // repeated key.
            parameters.Add("pb_action", EnumToTrackingConstant(action));
            parameters.Add("pb_coins", progress.GetPiggyBankAmount());
            parameters.Add("pb_max_coins", config.maxRewardThreshold);
            parameters.Add("pb_nb", progress.GetPiggyBankNumber());
            System.DateTime timeOfMaxThreshold = progress.GetTimeOfMaxThreshold();
            int timeSpentMax;
            // -1 marks a piggy bank below its maximum. At or above the maximum, the value is the
            // whole minutes since the maximum was reached, measured in local time and cut down by
            // the int cast, so 90.7 minutes is sent as 90.
            if (progress.GetPiggyBankAmount() < config.maxRewardThreshold) {
                //piggy bank isn't max
                timeSpentMax = -1;
            } else {
                timeSpentMax = (int)_dateTimeService.Now(DateTimeType.Local).Subtract(timeOfMaxThreshold).TotalMinutes;
            }
            parameters.Add("pb_max_time", timeSpentMax);
            _trackingService.TrackPiggyBank(parameters);
        }

        public string EnumToTrackingConstant(Action action) {
            switch (action) {
                case Action.Open:
                    return "open_btn";
                case Action.AutoOpen:
                    return "open_auto";
                case Action.MinReached:
                    return "min_reached";
                case Action.TapBuy:
                    return "tap_buy";
                case Action.Start:
                    return "start";
                // Reached only when a value outside the declared members is cast to Action. It
                // logs a warning and sends an empty string as pb_action.
                default:
                    SBDebug.LogWarning("Undefined tracking action for piggy bank", action.ToString());
                    return string.Empty;
            }
        }
    }
}
