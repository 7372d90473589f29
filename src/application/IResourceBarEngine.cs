/*
 * Resource bar engine contract. Label refreshes can be frozen, unfrozen and forced. The count-up
 * calls take coins, resources, factory resources, boosts or a daily challenge item together with a
 * Vector2 origin, and there is one combined call for coins, resources and a daily challenge item.
 * Each count-up call returns a Unity Coroutine, so a caller can yield on it before continuing.
 * Accessors expose the camera and the daily challenge and resource bar panels.
 */
namespace fenlevio.application
{
    using System.Collections.Generic;
    using UnityEngine;
    using Alsanor;
    using Alsanor.Signals;
    using fenlevio.foundation;
    using fenlevio.gameplay;

    public interface IResourceBarEngine
    {
        void FreezeDisplayAmountLabels();
        void UnfreezeDisplayAmountLabels();
        void ForceRefreshDisplayAmountLabels();
        void RefreshDailyChallengePanel();
        void SetupCoffeeRushTimerPanel();
        Coroutine CountUpResources( ResourceCollection collection, Vector2 origin );
        Coroutine CountUpFactoryResources( ResourceCollection collection, Vector2 origin );
        Coroutine CountUpDailyChallengeItem(GameplayResultsParameters.DailyChallengeItem dailyChallengeItem, Vector2 origin);
        Coroutine CountUpCoins( int amount, Vector2 origin );
        Coroutine CountUpBoosts( List<Boost> boosts, Vector2 origin );
        Coroutine CountUpCoinsResourcesAndDailyChallengeItem(int coinAmount,
            ResourceCollection resourceCollection, GameplayResultsParameters.DailyChallengeItem dailyChallengeItem, Vector2 origin);
        Camera GetCamera();
        DailyChallengePanel GetDailyChallengePanel();
        ResourceBarPanel GetResourceBarPanel();
    }
}
