/*
 * Launches the city and follows the modal dialog stack's count as the resource bar's buttons open
 * the shop and then the lives dialog over it. While a dialog sits on top, the one below is not
 * interactable. A background tap closes nothing until the dismissModalsIfBackgroundTapped flag is
 * set; after that, each tap closes the top dialog first.
 */
using System;
using fenlevio;
using fenlevio.application;
using fenlevio.city;
using fenlevio.foundation;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>Modal dialogs stacked over the city, and the resource bar above them.</summary>
    [Collection("engine")]
    public class DialogTests : IDisposable
    {
        public void Dispose()
        {
            LaunchTests.CleanUp();
        }

        [Fact]
        public void DialogsStackOverTheCityAndBackgroundTapsDismissThemTopFirstWhileTheBarShowsTheCoinsHeld()
        {
            var city = LivesTests.LaunchCity();
            var stack = city.injector.GetInstance<ModalDialogModel>().sceneRootStack;
            var user = city.injector.GetInstance<UserDataModel>();
            var bar = LivesTests.Up<ResourceBarRoot>();
            // Counts are taken relative to the dialogs already stacked, so the test does not
            // depend on what the city opens at launch.
            int below = stack.Count();

            // The bar follows the inventory.
            user.ModifyInventory(new CoinsTransaction(1234));
            // One frame lets the bar take up the inventory change before its label is read.
            PlayerLoop.Frame();
            Assert.Equal(L.FormatNumber(user.GetInventory().GetCoins()), bar.buyCoinsButton.coinsLabel.GetComponent<TextMeshProUGUI>().text);

            // The bar's coins open the shop, its lives the lives dialog on top, which suspends the shop.
            EventSystem.Click(bar.buyCoinsButton.buyButton.gameObject);
            var shop = LivesTests.Up<TabbedShopRoot>();
            Assert.Equal(below + 1, stack.Count());
            EventSystem.Click(bar.buyLivesButton.buyButton.gameObject);
            var lives = LivesTests.Up<LivesDialogRoot>();
            Assert.Equal(below + 2, stack.Count());
            Assert.False(shop.canvasGroup.interactable);

            // A background tap dismisses only with its feature on, and then the top dialog first.
            var background = city.injector.GetInstance<ModalDialogModel>().backgroundRoot;
            EventSystem.Click(background.fullScreenDismissButton.gameObject);
            PlayerLoop.RunFrames(60);
            // With the flag still off, sixty frames pass and both dialogs remain.
            Assert.Equal(below + 2, stack.Count());
            city.injector.GetInstance<FeatureFlags>().dismissModalsIfBackgroundTapped = true;
            EventSystem.Click(background.fullScreenDismissButton.gameObject);
            // The local is never reassigned, so this waits on the engine's destroyed-object
            // equality; userAction stays readable on the destroyed dialog.
            Assert.True(PlayerLoop.RunUntil(() => lives == null, 600));
            Assert.Equal(below + 1, stack.Count());
            Assert.True(PlayerLoop.RunUntil(() => shop.canvasGroup.interactable, 60));
            Assert.Equal(LivesDialogRoot.Result.Cancel, lives.userAction);
            EventSystem.Click(background.fullScreenDismissButton.gameObject);
            Assert.True(PlayerLoop.RunUntil(() => shop == null, 600));
            Assert.Equal(below, stack.Count());
        }
    }
}
