/*
 * User settings service with Init, a notification opt-out getter and setter per
 * NotificationReason, GDPR ad consent get and set calls, and a consent setup check.
 */
namespace fenlevio.application
{

    public interface IUserSettingsService : IInjectable
    {
        void Init();

        bool GetNotificationOptOutFor(NotificationReason reason);
        void SetNotificationOptOutFor(NotificationReason reason, bool status);

        bool GetGDPRAdConsent();
        void SetGDPRAdConsent(bool hasGivenConsent);
        bool HasSetupFyberGDPRAdConsent();
    }
}
