/*
 * Holds one instance each of nine badge providers, created along with this object. Setup injects
 * their dependencies, Update forwards Update to each provider in array order, and Get looks one up
 * by type. The injected fields stay unset until Setup has run.
 */
using JetBrains.Annotations;

namespace fenlevio.city
{
    using application;

    public class NotificationCountProviders
    {
        private readonly BaseNotificationCountProvider[] _providers = {
            new HelpshiftNotificationCountProvider(),
            new DailyDealsNotificationCountProvider(),
            new WheelNotificationCountProvider(),
            new GameplayEventNotificationCountProvider(),
            new OfferEventNotificationCountProvider(),
            new SmallEventNotificationCountProvider(),
            new MissionNotificationCountProvider(),
            new CustomizationNotificationCountProvider(),
			new InboxNotificationCountProvider()
        };

        public void Setup([NotNull] foundation.Injector injector)
        {
            for (int i = 0; i < _providers.Length; i++)
            {
                var provider = _providers[i];
                injector.Inject(provider);
            }
        }

        public void Update()
        {
            for (int i = 0; i < _providers.Length; i++)
            {
                var provider = _providers[i];
                provider.Update();
            }
        }

        public TProvider Get<TProvider>() where TProvider : BaseNotificationCountProvider
        {
            TProvider provider = null;

            for (int i = 0; i < _providers.Length; i++)
            {
                var candidate = _providers[i];
                // The as-cast also accepts subclasses, so asking for a base type returns the first
                // matching entry; for example, BaseEventNotificationCountProvider yields the
                // Gameplay provider.
                provider = candidate as TProvider;
                if (provider != null)
                {
                    break;
                }
            }

            if (provider == null)
            {
                // An unknown type logs an error and returns null to the caller.
                SBDebug.LogError("Requested unknown notification count provider");
            }

            return provider;
        }
    }
}
