/*
 * City startup step that, when the current context is valid, opens the map UI modal with no tab
 * selected and then waits until that animated scene has appeared; with an invalid context it ends
 * at once.
 */
using JetBrains.Annotations;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    [UsedImplicitly]
    public class OpenMapUIDuringCityStartupCommand : AsyncCommand
    {
        [Inject]
        protected ContextModel _contextModel;

        protected override System.Collections.IEnumerator Run()
        {
            if (_contextModel.IsCurrentContextValid())
            {
                _commandFactory
                    .Get<ShowModalDialogCommand<MapUIRoot>>()
                    .ExecuteAsync((root) =>
                    {
                        root.Configure(MapUIRoot.Tab.None);
                    });

                yield return _commandFactory
                    .Get<WaitForAnimatedSceneToAppearCommand<MapUIRoot>>()
                    .ExecuteAsync();
            }
        }
    }
}
