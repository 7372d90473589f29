/*
 * Loads the city's additive UI scenes one after another, then the city background. The city UI
 * root is skipped when the map UI feature flag is on. The resource bar and flying icon roots are
 * stored in the shared aux engines holder for later commands to use.
 */
using System.Collections;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CityStartupLoadAssetsCommand : AsyncCommand
    {
        [Inject] protected AuxEnginesHolder _auxScenesHolder = null;
        [Inject] protected FeatureFlags _featureFlags = null;
        [Inject] protected MapUIModel _mapUIModel = null;

        protected override IEnumerator Run()
        {
            // The flag is copied into the map UI model first, and the skip check below reads it
            // from the model.
            _mapUIModel.IsUsingMapUI = _featureFlags.mapUI;

            //  Load CityUIRoot
            if (!_mapUIModel.IsUsingMapUI)
            {
                var loadCityUIRootCommand = _commandFactory.Get<LoadSceneAdditiveCommand<CityUIRoot>>();
                yield return loadCityUIRootCommand.ExecuteAsync();
            }

            //  Load ResourceBar UI
            var loadResourceBarCommand = _commandFactory.Get<LoadSceneAdditiveCommand<ResourceBarRoot>>();
            yield return loadResourceBarCommand.ExecuteAsync();
            // The resource bar engine is stored only after its scene finishes loading; the coffee
            // rush reward command reads it from this holder.
            _auxScenesHolder.resourceBarEngine = loadResourceBarCommand.LoadedSceneRoot;

            //  Load City Startup blocker
            var loadCityStartupBlockerCommand = _commandFactory.Get<LoadSceneAdditiveCommand<CityStartupInputBlockerRoot>>();
            // The input blocker root is loaded but not stored anywhere.
            yield return loadCityStartupBlockerCommand.ExecuteAsync();

            //  Load Flying Icon Overlay UI
            var loadFlyingIconCommand = _commandFactory.Get<LoadSceneAdditiveCommand<FlyingIconOverlayRoot>>();
            yield return loadFlyingIconCommand.ExecuteAsync();
            _auxScenesHolder.flyingIconOverlayEngine = loadFlyingIconCommand.LoadedSceneRoot;

            //  Load background
            yield return _commandFactory.Get<LoadCityBackgroundCommand>().ExecuteAsync();
        }
    }
}
