/*
 * Declares an injectable contract of parameterless display calls, one string-keyed single-entry
 * call, two integer counts, a quit handler and a float total.
 */
using fenlevio;

namespace fenlevio
{
    public interface IHelpshiftService : IInjectable
    {
        void Init();

        void ShowFAQ();

        void ShowSingleFAQ(string publishId);

        void ShowRatingFeedback();

        void ShowInbox();

        int GetNotificationCount();

        int GetUnreadCampaignsCount();

        void HandleApplicationQuitCommand();

        float GetAmountOfDollarsSpent();
    }
}
