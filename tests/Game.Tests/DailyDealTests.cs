using System;
using fenlevio.application;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>Issue 21: the daily deal offered in the city, and its purchase declined by the store.</summary>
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

        /// <summary>The bundled balancing with the daily deal's dialog on and a deal from level 1, popping up on the second city visit.</summary>
        static string Balancing()
        {
            // TODO(h-cfg): the bundled balancing has no DailyDealsConfig and keeps dailyDealDialog off; drop these once it has them.
            var balancing = JObject.Parse(Resources.Load<TextAsset>("Config/balancing").text);
            balancing["FeatureFlagsConfig"]["dailyDeal"] = true;
            balancing["FeatureFlagsConfig"]["dailyDealDialog"] = true;
            balancing["DailyDealsConfig"] = JObject.Parse(@"{""unlockLevel"":1,""cityVisitsPopupThreshold"":2,""order"":[""d1""],
                ""deals"":{""d1"":{""coinProductType"":""Medium"",""bonusValueType"":""Good"",""rewards"":[]}},
                ""coinProducts"":{""Medium"":{""amount"":2200,""productId"":""offer_daily_1"",""usDollarPrice"":9.99}},""bonusValues"":{""Good"":1.5}}");
            return balancing.ToString();
        }

        [Fact]
        public void TheDealPopsUpOnTheVisitTheConfigNamesAndItsDeclinedPurchaseLeavesNoPendingEntry()
        {
            var city = LivesTests.LaunchCity(Balancing());
            PlayerLoop.RunFrames(300);
            Assert.Null(UnityEngine.Object.FindObjectOfType<DailyDealDialogRoot>());
            Assert.Equal(1, city.injector.GetInstance<UserDataModel>().GetProgress().GetDailyDealProgress().GetCountCityVisits());

            // The next city visit (as coming back from a level) pops it up.
            SceneManager.sceneLoaded += SceneData;
            LaunchTests.AppContext().injector.GetInstance<ApplicationSignals>().loadCitySignal.Dispatch(null);
            EventSystem.Click(LivesTests.Up<DailyDealDialogRoot>().showDealButton.gameObject);
            var shop = LivesTests.Up<TabbedShopRoot>();
            Assert.True(shop.dailyDealPanel.gameObject.activeSelf);

            // The store declines the purchase: the failure is shown and the queued deal consumed.
            var deals = city.injector.GetInstance<UserDataModel>().GetProgress().GetDailyDealProgress();
            EventSystem.Click(shop.dailyDealPanel.buyButton.gameObject);
            Assert.NotNull(deals.GetDailyDealPurchase("offer_daily_1"));
            LivesTests.Up<PurchaseFailedRoot>();
            Assert.Null(deals.GetDailyDealPurchase("offer_daily_1"));
        }
    }
}
