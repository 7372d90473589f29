/*
 * Handles a tap on a restaurant. After the selection sound it shows the already-built dialog, the
 * build dialog when enough builders are available, or the not-enough-builders dialog. Missions are
 * updated once the chosen dialog has finished.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
    public class SelectRestaurantCommand : BaseAsyncCommand {
        [Inject] protected CityModel _cityModel;

        public Coroutine ExecuteAsync(NodePath nodePath, string missionId = null) {
            return StartCoroutine(Run(nodePath, missionId));
        }

        private IEnumerator Run(NodePath nodePath, string missionId) {
            _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.City.RESTAURANT_SELECTED);

            if (_cityModel.IsBuildingBuilt(nodePath)) {
                yield return _commandFactory.Get<ShowModalDialogCommand<AlreadyBuiltRestaurantDialogRoot>>().ExecuteAsync((AlreadyBuiltRestaurantDialogRoot dialog) => {
                    dialog.Configure(nodePath);
                });
            } else if (_cityModel.HasEnoughBuildersForBuilding(nodePath)) {
                yield return _commandFactory.Get<ShowBuildDialogCommand<BuildRestaurantDialogRoot>>().ExecuteAsync(nodePath);
            } else {
                // Only this branch passes missionId on; ShowBuildDialogCommand puts it into the
                // show-me tracking data.
                yield return _commandFactory.Get<ShowBuildDialogCommand<RestaurantNotEnoughBuildersDialogRoot>>().ExecuteAsync(nodePath, missionId);
            }

            _commandFactory.Get<UpdateMissionsCommand>().Execute();
        }
    }
}
