/*
 * Read-only view of the user's inventory. Besides the coin count and the boost amount per
 * BoostType, it returns read-only sub-inventories for lives, daily challenges, wheels, missions,
 * video ads, rewards, life requests and extra shots. It can also export the whole inventory as
 * IFormatVersionedData. It reports three separate last-seen times: device UTC, server UTC and
 * monotonic time.
 */
namespace fenlevio.application
{
    using System;
    using fenlevio.gameplay;
    using Alsanor.Foundation;

    public interface IUserInventoryReadonly
    {
        int GetCoins();
        ILivesModelReadonly GetLivesModel();
        IDailyChallengeInventoryReadonly GetDailyChallengeInventory();
        IAdWheelInventoryReadonly GetAdWheelInventory();
        IGameplayResultAdWheelInventoryReadonly GetGameplayResultAdWheelInventory();
        IChurnPredictionModelReadonly GetChurnPredictionModel();
        ILifeRequestsInventoryReadonly GetLifeRequestsInventory();
        IMissionsInventoryReadonly GetMissionsInventory();
        IVideoAdsInventoryReadonly GetVideoAdsInventory();
        ITimedRewardsInventoryReadonly GetTimedRewardsInventory();
        IDailyRewardsInventoryReadonly GetDailyRewardsInventory();
        ICoinWheelInventoryReadonly GetCoinWheelInventory();
        IExtraShotsInventoryReadonly GetExtraShotsInventory();
        IWheelInventoryReadonly GetIngameWheelInventory();
        int GetBoostAmount(BoostType boostType);
        IFormatVersionedData ToFormatVersionedData();
        DateTime GetLastDeviceUtcTime();
        DateTime GetLastServerUtcTime();
        DateTime GetLastMonotonicTime();
    }
}
