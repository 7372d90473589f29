/*
 * Handles a tap on a trader. It plays the selection sound with a slightly random pitch, then shows
 * the already-built dialog or the build dialog, and updates missions once that dialog closes.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city {
    public class SelectTraderCommand : BaseAsyncCommand {
        [Inject] protected CityModel _cityModel;

        public Coroutine ExecuteAsync(NodePath nodePath, string missionId = null) {
            return StartCoroutine(Run(nodePath, missionId));
        }

        private IEnumerator Run(NodePath nodePath, string missionId) {
            var soundData = new PlaySoundCommand.Data();
            var clip = Sounds.City.TRADER_SELECTED;
            // The float overload of Random.Range gives a pitch between 0.95 and 1.05 inclusive, so
            // repeated taps sound slightly different.
            var pitch = Random.Range(0.95f, 1.05f);
            var soundDataRandomized = soundData.ConfigureAsSFX(clip, 0.7f, pitch, 1, false);
            _commandFactory.Get<PlaySoundCommand>().Execute(soundDataRandomized);

            if (_cityModel.IsBuildingBuilt(nodePath)) {
                yield return _commandFactory.Get<ShowModalDialogCommand<AlreadyBuiltTraderDialogRoot>>().ExecuteAsync((AlreadyBuiltTraderDialogRoot dialog) => {
                    dialog.Configure(nodePath);
                });
            } else {
                yield return _commandFactory.Get<ShowBuildDialogCommand<TraderDialogRoot>>().ExecuteAsync(nodePath, missionId);
            }

            _commandFactory.Get<UpdateMissionsCommand>().Execute();
        }
    }
}
