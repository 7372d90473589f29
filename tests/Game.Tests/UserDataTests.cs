/*
 * Tests user data persistence through a context wired like the application's. FreshDevice clears
 * PlayerPrefs and the persistent data folder. UserDataContext binds the services, starts the
 * context and inits the local and remote services. Load runs LoadUserDataCommand and returns the
 * filled model. One test saves data and reads it back, first from the files and then from the
 * PlayerPrefs backup. The other writes progress to the key-value store, then fetches and merges it
 * into a fresh device's progress.
 */
using System.IO;
using fenlevio;
using fenlevio.application;
using fenlevio.foundation;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>User data kept on the device and in the key-value store, through the app's own services and commands.</summary>
    [Collection("engine")]
    public class UserDataTests
    {
        /// <summary>A device with nothing saved yet: no PlayerPrefs, no files under persistentDataPath.</summary>
        internal static void FreshDevice()
        {
            PlayerLoop.Reset();
            PlayerPrefs.DeleteAll();
            // The existence check matters because Directory.Delete throws on a missing folder. The
            // recursive delete removes everything saved under it.
            if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
        }

        /// <summary>The user data services bound as ApplicationContextBootstrap binds them, on a context of their own.</summary>
        internal static Context UserDataContext(System.Action<Injector> bindMore = null)
        {
            var view = new GameObject("Application").AddComponent<ContextView>();
            var context = new Context(view, null);
            context.injector.Bind<ICoroutineRunner>(view.gameObject.AddComponent<CoroutineRunner>());
            context.injector.Bind<ITrackingService>(view.gameObject.AddComponent<TrackingService>());
            context.injector.Bind(new ApplicationSignals());
            context.injector.Bind(new UserDataModel());
            var config = new ConfigService();
            config.Init();
            context.injector.Bind(config);
            // The default date-time service is bound only when no bindMore is given. A caller that
            // passes bindMore must bind IDateTimeService itself.
            if (bindMore == null) context.injector.Bind<IDateTimeService>(new DateTimeService());
            var local = new LocalUserDataService();
            context.injector.Bind<ILocalUserDataService>(local);
            var remote = new RemoteUserDataService();
            context.injector.Bind(remote);
            // The extra bindings are added after the defaults and before Start.
            if (bindMore != null) bindMore(context.injector);
            context.Start();
            // The services' Init runs only after the context has started, local before remote.
            local.Init();
            remote.Init();
            return context;
        }

        internal static UserDataModel Load(Context context)
        {
            context.injector.GetInstance<CommandFactory>().Get<LoadUserDataCommand>().Execute();
            return context.injector.GetInstance<UserDataModel>();
        }

        [Fact]
        public void SavedUserDataComesBackOnTheNextRunFromItsFileOrElseFromThePlayerPrefsBackup()
        {
            FreshDevice();
            var first = UserDataContext();
            var user = Load(first);
            Assert.False(user.GetProgress().IsTutorialCompleted("intro"));
            // The coin count is read after loading, so the later checks compare against it
            // whatever the starting amount is.
            int coins = user.GetInventory().GetCoins();
            user.ModifyProgress(new CompleteTutorialTransaction("intro"));
            user.ModifyInventory(new CoinsTransaction(50));
            first.injector.GetInstance<CommandFactory>().Get<ForceSaveUserDataCommand>().Execute();
            // The forced save must have written the progress file under the sbs folder.
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "sbs", "user_progress.json")));

            // The next run reads the files back.
            PlayerLoop.Reset();
            var again = Load(UserDataContext());
            Assert.True(again.GetProgress().IsTutorialCompleted("intro"));
            Assert.Equal(coins + 50, again.GetInventory().GetCoins());

            // Without the files the PlayerPrefs backup stands in.
            PlayerLoop.Reset();
            // Removing only the sbs folder leaves the PlayerPrefs copy as the sole saved data.
            Directory.Delete(Path.Combine(Application.persistentDataPath, "sbs"), true);
            var backup = Load(UserDataContext());
            Assert.True(backup.GetProgress().IsTutorialCompleted("intro"));
            Assert.Equal(coins + 50, backup.GetInventory().GetCoins());
        }

        [Fact]
        public void ProgressWrittenToTheKeyValueStoreIsFetchedAndMergedIntoAnotherDevicesProgress()
        {
            FreshDevice();
            var context = UserDataContext();
            var user = Load(context);
            user.ModifyProgress(new CompleteTutorialTransaction("intro"));
            var remote = context.injector.GetInstance<RemoteUserDataService>();
            remote.WriteDataToServer();
            // Two frames let the write to the key-value store go through.
            PlayerLoop.RunFrames(2);

            // Another device: its own fresh progress, the same key-value store.
            PlayerLoop.Reset();
            Directory.Delete(Path.Combine(Application.persistentDataPath, "sbs"), true);
            // Wiping the files and PlayerPrefs, but not the key-value store, makes this run look
            // like another device.
            PlayerPrefs.DeleteAll();
            var other = UserDataContext();
            var otherUser = Load(other);
            Assert.False(otherUser.GetProgress().IsTutorialCompleted("intro"));
            var otherRemote = other.injector.GetInstance<RemoteUserDataService>();
            // Before any fetch there is no pending data to switch to.
            Assert.False(otherRemote.SwitchToPendingData());
            // Marking the data unfetched makes the next call check the store.
            otherRemote.MarkDataAsUnfetched();
            Assert.True(otherRemote.FetchIfServerHasUnmergedData());
            // The fetch must finish within 3 frames.
            Assert.True(PlayerLoop.RunUntil(() => !otherRemote.IsFetching(), 3));
            // Switching applies the fetched data, merged into this device's progress, so the
            // remote "intro" completion now shows.
            Assert.True(otherRemote.SwitchToPendingData());
            Assert.True(otherUser.GetProgress().IsTutorialCompleted("intro"));
        }
    }
}
