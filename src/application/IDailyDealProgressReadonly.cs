/*
 * Declares a read view of daily deal history: the last purchase time, the last times the deal and
 * its popup were seen, the city visit count, and the purchase record for a product id.
 */
using System;

namespace fenlevio.application
{
    public interface IDailyDealProgressReadonly
    {
        DateTime GetLastTimeOfPurchase();
        DateTime GetLastTimeDailyDealSeen();
        DateTime GetLastTimeDailyDealPopupSeen();
        int GetCountCityVisits();
        DailyDealPurchase GetDailyDealPurchase(string productId);
    }
}
