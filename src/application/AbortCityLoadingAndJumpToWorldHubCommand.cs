using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    /// <inheritdoc />
    /// <summary>
    /// This command should handle a recovery from an unsuccessful city load when the player uses a worldHub jump.
    /// Example: Jump to newly unlocked city but no internet connection so city can no be loaded
    /// </summary>
    public class AbortCityLoadingAndJumpToWorldHubCommand : BaseCommand
    {
        [Inject]
        protected ApplicationSignals _applicationSignals;

        [Inject]
        protected ITrackingService _trackingService;

        public void Execute()
        {
            // The breadcrumb and tracking event come first, so the abort is recorded even if a
            // later step throws.
            const string logString = "Aborting load city";
            SBDebug.AddBreadcrumb(logString);
            _trackingService.TrackEvent("abort_city_load");

            // Singal that the loading has failed
            _applicationSignals.contextFinishedLoading.Dispatch("City");

            // Go back to world hub as a recovery
            var worldHubStartParameter = new WorldHubStartParameter(
                WorldHubStartParameter.Type.DidAbortCityLoadBecauseContentMissing,
                -1 // There has already been a hop that was abrupted
            );
            // The start parameter is built with -1 because a hop has already been interrupted, so
            // the world hub does not jump again.
            _applicationSignals.loadWorldHubSignal.Dispatch(worldHubStartParameter);
            // The loading screen is hidden only after the world hub load has been requested, so
            // there is no gap where the failed city shows.
            _commandFactory.Get<HideLoadingScreenCommand>().ExecuteAsync();
        }
    }
}
