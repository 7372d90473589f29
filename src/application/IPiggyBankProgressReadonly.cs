/*
 * Read-only piggy bank progress. It groups integer amounts (current, last seen, and the amount
 * bought during an opening in progress), boolean state flags, a bank number, and DateTime stamps
 * for the last purchase, the last auto-open and the max threshold.
 */
namespace fenlevio.application
{
    using System;

    public interface IPiggyBankProgressReadonly
    {
        bool HasPiggyBank();
        int GetPiggyBankAmount();
        int GetLastSeenPiggyBankAmount();

        bool IsInProgressOfOpeningPiggyBank();

        int GetBoughtAmountOfPiggyBankOpeningInProgress();
        bool HasToShowFirstAutoOpenOfNewPiggyBank();

        DateTime GetTimeOfLastPurchase();
        DateTime GetTimeOfLastAutoOpen();

        bool HasShownMaxedOutAutoOpen();

        int GetPiggyBankNumber();

        DateTime GetTimeOfMaxThreshold();
    }
}
