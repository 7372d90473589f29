/*
 * Starts a PaymentService on a hand-built application context with a one-pack balancing. It then
 * checks product lookup and three purchase failures: a second buy refused while one is pending,
 * the pending one declined by the store, and an unknown product refused at once.
 */
using System.IO;
using fenlevio.application;
using fenlevio.foundation;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    /// <summary>The store stand-in under the game's PaymentService.</summary>
    [Collection("engine")]
    public class PaymentTests : System.IDisposable
    {
        public void Dispose()
        {
            LaunchTests.CleanUp();
        }

        /// <summary>
        /// A single coin pack, coins_small; any other id, such as coins_huge, is absent from this
        /// config.
        /// </summary>
        const string Balancing = @"{""CoinsShopConfig"":{""entries"":{""small"":{""productName"":""coins_small"",""coins"":100,""extraCoins"":20}},
            ""productIdToUSDollar"":{""coins_small"":0.99},""displayOrder"":[""coins_small""]}}";

        [Fact]
        public void CoinPackPurchaseIsDeclinedByTheStoreAndASecondBuyWhilePendingIsRefused()
        {
            // Clears earlier state first, since Dispose runs only after the test.
            LaunchTests.CleanUp();
            Directory.CreateDirectory(Application.persistentDataPath);
            // Written where a fetched balancing is kept, so that config.Init reads this pack.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "balancing.json"), Balancing);

            // Bound as ApplicationContextBootstrap binds them: the holder finds config and payment for the service.
            var go = new GameObject("Application");
            var context = new Context(go.AddComponent<ContextView>(), null);
            var config = new ConfigService();
            config.Init();
            context.injector.Bind(config);
            var payment = go.AddComponent<PaymentService>();
            context.injector.Bind<IPaymentService>(payment);
            context.injector.Bind(go.AddComponent<ApplicationServicesHolder>());
            context.Start();

            Assert.True(PlayerLoop.RunUntil(() => payment.IsSafeToShop, 5));
            Assert.Equal(ProductConfigType.Coins, payment.GetProductConfigType("coins_small"));
            Assert.Equal(ProductConfigType.Unknown, payment.GetProductConfigType("coins_huge"));

            PurchaseFailureReason? failure = null, second = null, missing = null;
            string bought = null;
            payment.BuyProduct("coins_small", null, id => bought = id, r => failure = r, null);
            // The first buy is still pending, so this one fails straight away with
            // ExistingPurchasePending.
            payment.BuyProduct("coins_small", null, id => bought = id, r => second = r, null);
            Assert.Equal(PurchaseFailureReason.ExistingPurchasePending, second);
            Assert.True(PlayerLoop.RunUntil(() => failure != null, 5));
            Assert.Equal(PurchaseFailureReason.PaymentDeclined, failure);
            Assert.Null(bought);

            // The declined purchase is no longer pending; an unknown product fails at once.
            payment.BuyProduct("coins_huge", null, id => bought = id, r => missing = r, null);
            // No frames run before this assert, so the unknown product fails within the BuyProduct
            // call itself.
            Assert.Equal(PurchaseFailureReason.ProductUnavailable, missing);
        }
    }
}
