/*
 * Handles a tap on a roadblock. A built roadblock shows the same trivia dialog used for built
 * monuments; otherwise the roadblock build dialog runs with the mission id. Missions are updated
 * after whichever dialog finishes.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
    public class SelectRoadblockCommand : BaseAsyncCommand {
        [Inject] protected CityModel _cityModel;

        public Coroutine ExecuteAsync(NodePath nodePath, string missionId = null) {
            return StartCoroutine(Run(nodePath, missionId));
        }

        private IEnumerator Run(NodePath nodePath, string missionId) {
            _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.City.MONUMENT_SELECTED);

            if (_cityModel.IsBuildingBuilt(nodePath)) {
                yield return _commandFactory.Get<ShowModalDialogCommand<AlreadyBuiltTriviaDialogRoot>>().ExecuteAsync((AlreadyBuiltTriviaDialogRoot dialog) => {
                    dialog.Configure(nodePath);
                });
            } else {
                yield return _commandFactory.Get<ShowBuildDialogCommand<BuildRoadblockDialogRoot>>().ExecuteAsync(nodePath, missionId);
            }

            _commandFactory.Get<UpdateMissionsCommand>().Execute();
        }
    }
}
