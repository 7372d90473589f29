using System;
using System.Collections.Generic;
using System.Reflection;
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
    /// <summary>Issue 21: modal dialogs stacked over the city, and the resource bar above them.</summary>
    [Collection("engine")]
    public class DialogTests : IDisposable
    {
        public void Dispose()
        {
            LaunchTests.CleanUp();
        }

        /// <summary>The context a scene's bootstrap made.</summary>
        internal static Context ContextOf<T>() where T : ContextView
        {
            Assert.True(PlayerLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<T>() != null, 600));
            var view = UnityEngine.Object.FindObjectOfType<T>();
            return ((List<Context>)typeof(ContextView).GetField("_contexts", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view))[0];
        }

        /// <summary>A player who has played the first level: the launch opens the city.</summary>
        internal static Context LaunchCity()
        {
            LaunchTests.CleanUp();
            var seed = UserDataTests.UserDataContext();
            UserDataTests.Load(seed);
            var commands = seed.injector.GetInstance<CommandFactory>();
            commands.Get<SetLevelProgressCommand>().Execute(new NodePath(1, 1, 1), new LevelProgress(1, 100));
            commands.Get<ForceSaveUserDataCommand>().Execute();
            PlayerLoop.Reset();
            var contexts = LaunchTests.Launch("City").injector.GetInstance<ContextModel>();
            Assert.True(PlayerLoop.RunUntil(contexts.IsCurrentContextValid, 60 * 20), "the city did not finish loading");
            return ContextOf<CityContextBootstrap>();
        }

        /// <summary>Runs until a dialog or scene root of the type is up and settled.</summary>
        internal static T Up<T>() where T : UnityEngine.Object
        {
            Assert.True(PlayerLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<T>() != null, 60 * 20), typeof(T).Name + " did not open");
            PlayerLoop.RunFrames(60);
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        [Fact]
        public void DialogsStackOverTheCityAndBackgroundTapsDismissThemTopFirstWhileTheBarShowsTheCoinsHeld()
        {
            var city = LaunchCity();
            var stack = city.injector.GetInstance<ModalDialogModel>().sceneRootStack;
            var user = city.injector.GetInstance<UserDataModel>();
            var bar = Up<ResourceBarRoot>();
            int below = stack.Count();

            // The bar follows the inventory.
            user.ModifyInventory(new CoinsTransaction(1234));
            PlayerLoop.Frame();
            Assert.Equal(L.FormatNumber(user.GetInventory().GetCoins()), bar.buyCoinsButton.coinsLabel.GetComponent<TextMeshProUGUI>().text);

            // The bar's coins open the shop, its lives the lives dialog on top, which suspends the shop.
            EventSystem.Click(bar.buyCoinsButton.buyButton.gameObject);
            var shop = Up<TabbedShopRoot>();
            Assert.Equal(below + 1, stack.Count());
            EventSystem.Click(bar.buyLivesButton.buyButton.gameObject);
            var lives = Up<LivesDialogRoot>();
            Assert.Equal(below + 2, stack.Count());
            Assert.False(shop.canvasGroup.interactable);

            // A background tap dismisses only with its feature on, and then the top dialog first.
            var background = city.injector.GetInstance<ModalDialogModel>().backgroundRoot;
            EventSystem.Click(background.fullScreenDismissButton.gameObject);
            PlayerLoop.RunFrames(60);
            Assert.Equal(below + 2, stack.Count());
            city.injector.GetInstance<FeatureFlags>().dismissModalsIfBackgroundTapped = true;
            EventSystem.Click(background.fullScreenDismissButton.gameObject);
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
