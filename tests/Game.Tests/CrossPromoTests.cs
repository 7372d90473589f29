using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using fenlevio;
using fenlevio.application;
using fenlevio.foundation;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>The cross-promotion shown to a player out of lives, from the crosslinks manifest.</summary>
    [Collection("engine")]
    public class CrossPromoTests : IDisposable
    {
        readonly List<string> _opened = new List<string>();

        public CrossPromoTests()
        {
            Application.logMessageReceived += Log;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= Log;
            LaunchTests.CleanUp();
        }

        void Log(string condition, string stackTrace, LogType type)
        {
            if (condition.StartsWith("Application.OpenURL: ")) _opened.Add(condition.Substring("Application.OpenURL: ".Length));
        }

        /// <summary>The lives shop as a player out of lives meets it; closed, it may give way to the promotion.</summary>
        static NativeCrosslinkInterstitialRoot CloseLivesShop(CommandFactory commands, CoroutineRunner runner)
        {
            var done = EngineTests.Finished(runner, commands.Get<ShowLivesShopCommand>().ExecuteAsync(false, "city"));
            Assert.True(EventSystem.Click(ShotTests.Shown<LivesDialogRoot>(r => r.DidAppear).dismissButton.gameObject));
            NativeCrosslinkInterstitialRoot promotion = null;
            Assert.True(PlayerLoop.RunUntil(() => (promotion = UnityEngine.Object.FindObjectOfType<NativeCrosslinkInterstitialRoot>()) != null && promotion.DidAppear || done(), 60 * 30));
            return promotion;
        }

        [Fact]
        public void OutOfLivesPromotionShowsOnceWithinItsCooldownAndItsTapOpensTheLinkWithTheDeviceId()
        {
            var app = SettingsTests.City();
            var city = LaunchTests.ContextOf<fenlevio.city.CityContextBootstrap>();
            var commands = city.injector.GetInstance<CommandFactory>();
            var runner = (CoroutineRunner)city.injector.GetInstance<ICoroutineRunner>();

            // The crosslinks as the server turns them on, with a manifest of one out-of-lives promotion on this machine; the
            // A/B holdout divider at 1 keeps every device in. The city load starts the service from it.
            var manifest = Path.Combine(Application.persistentDataPath, "crosslinks.json");
            File.WriteAllText(manifest, @"{""outoflives"":[{""id"":""promo"",""linkUrl"":""https://store.example/app?adid=""}]}");
            var flags = app.injector.GetInstance<FeatureFlags>();
            flags.nativeCrosslinks = true;
            flags.alsanorNetworkCrossLinking = true;
            var general = app.injector.GetInstance<ConfigService>().GetConfig<GeneralConfig>();
            general.nativeCrosslinksManifestUrl = new Uri(manifest).AbsoluteUri;
            general.alsanorNetworkXLinkABTestDivider = 1;
            commands.Get<InitNativeCrosslinkServiceCommand>().Execute();
            PlayerLoop.RunFrames(10);

            var user = app.injector.GetInstance<UserDataModel>();
            while (user.GetInventory().GetLivesModel().GetLives() > 0) commands.Get<UseLifeCommand>().Execute(DateTime.UtcNow);

            // The first closed lives shop gives way to the promotion; its tap opens the link for this device.
            var promotion = CloseLivesShop(commands, runner);
            Assert.NotNull(promotion);
            Assert.True(EventSystem.Click(promotion.nativeCrosslinkButton.button.gameObject));
            string deviceId = app.injector.GetInstance<ITrackingService>().GetDeviceId();
            Assert.Equal(new[] { "https://store.example/app?adid=" + deviceId }, _opened);

            // Within the cooldown the next one does not show.
            PlayerLoop.RunFrames(60);
            Assert.Null(CloseLivesShop(commands, runner));
            Assert.Single(_opened);
        }
    }
}
