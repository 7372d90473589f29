/*
 * Notification categories used as opt-out keys by IUserSettingsService, with Invalid as the
 * default zero value.
 */
namespace fenlevio.application
{
    public enum NotificationReason
    {
        Invalid,
        LivesRefilled,
        FactoriesFull,
        DailyChallenge,
        Social,
        Tournament
    }
}
