/*
 * Asks the native crosslink service to refresh one crosslink type, but only when network
 * cross-linking is allowed and the native crosslinks flag is on. The service also ignores the
 * request until its manifest is ready.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public class RefreshNativeCrosslinkCommand : BaseCommand
    {
        [Inject]
        protected INativeCrosslinkService _nativeCrosslinkService;
        [Inject]
        protected FeatureFlags _featureFlags;

        public void Execute(NativeCrosslinkType type)
        {
            var isCrosslinkingAllowed = _commandFactory
                .Get<IsAlsanorNetworkCrosslinkingAllowedCommand>()
                .Execute();

            if (isCrosslinkingAllowed && _featureFlags.nativeCrosslinks)
            {
                _nativeCrosslinkService.RefreshNativeCrosslink(type);
            }
        }
    }
}
