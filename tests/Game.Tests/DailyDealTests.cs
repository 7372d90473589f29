using System;
using fenlevio.application;
using fenlevio.foundation;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The daily deal offered in the city, and its purchase declined by the store.</summary>
    [Collection("engine")]
    public class DailyDealTests : IDisposable
    {
        public void Dispose()
        {
            SceneManager.sceneLoaded -= SceneData;
            LaunchTests.CleanUp();
        }

        /// <summary>What the shop scene's data would hold where the stand-in has only a blank: the coin list's layout group (an abstract engine type).</summary>
        static void SceneData(Scene scene, LoadSceneMode mode)
        {
            foreach (var shop in UnityEngine.Object.FindObjectsOfType<TabbedShopRoot>(true))
                if (shop.coinShopTab.contentPanel == null) shop.coinShopTab.contentPanel = shop.coinShopTab.gameObject.AddComponent<UnityEngine.UI.VerticalLayoutGroup>();
        }

        [Fact]
        public void TheDealPopsUpOnTheVisitTheConfigNamesAndItsDeclinedPurchaseLeavesNoPendingEntry()
        {
            // The daily deal's popup on and its deals from level 1, as a fetched config would: the bundled one keeps
            // dailyDealDialog off and the deals at their class's unlock level 28.
            var city = LivesTests.LaunchCity(LivesTests.Balancing(b =>
            {
                b["FeatureFlagsConfig"]["dailyDealDialog"] = true;
                b["DailyDealsConfig"]["unlockLevel"] = 1;
            }));
            var app = LaunchTests.AppContext().injector;
            var visits = app.GetInstance<ConfigService>().GetConfig<DailyDealsConfig>().cityVisitsPopupThreshold;
            SceneManager.sceneLoaded += SceneData;
            for (int visit = 1; visit < visits; visit++)
            {
                PlayerLoop.RunFrames(300);
                Assert.Null(UnityEngine.Object.FindObjectOfType<DailyDealDialogRoot>());
                // The next city visit, as when coming back from a level.
                app.GetInstance<ApplicationSignals>().loadCitySignal.Dispatch(null);
                Assert.True(PlayerLoop.RunUntil(() => !app.GetInstance<ContextModel>().IsCurrentContextValid(), 60));
                Assert.True(PlayerLoop.RunUntil(app.GetInstance<ContextModel>().IsCurrentContextValid, 60 * 20));
            }
            EventSystem.Click(LivesTests.Up<DailyDealDialogRoot>().showDealButton.gameObject);
            var shop = LivesTests.Up<TabbedShopRoot>();
            Assert.True(shop.dailyDealPanel.gameObject.activeSelf);

            // The store declines the purchase: the failure is shown and the queued deal consumed.
            var deals = city.injector.GetInstance<UserDataModel>().GetProgress().GetDailyDealProgress();
            var product = app.GetInstance<CommandFactory>().Get<GetDailyDealsSetupVoCommand>().Execute().dailyDealPurchase.productId;
            EventSystem.Click(shop.dailyDealPanel.buyButton.gameObject);
            Assert.NotNull(deals.GetDailyDealPurchase(product));
            LivesTests.Up<PurchaseFailedRoot>();
            Assert.Null(deals.GetDailyDealPurchase(product));
        }
    }
}
