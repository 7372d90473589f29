/*
 * Shows the time-locked end-of-content dialog when the lowest time-locked level segment seen
 * starts in the current city, then acts on how the dialog closed. Ok opens recommended missions,
 * or shows a teasing tooltip when there are none. Reaching the unlock time reveals the hood of the
 * last built blocker. Cancel shows the tooltip. Running it with no such segment in this city
 * throws.
 */
using System.Collections;

using fenlevio.application;
using fenlevio.foundation;

using UnityEngine;

namespace fenlevio.city {
    public class ShowTimeLockedLevelsEndOfContentDialogCommand : AsyncCommand {
        [Inject]
        protected MissionsModel _missionsModel;

        [Inject]
        protected FeatureFlags _featureFlags;

        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected CityModel _cityModel;

        protected override IEnumerator Run() {
            var lowestTimeLockedLevelSegment = _commandFactory.Get<GetLowestTimeLockedLevelSegmentSeenCommand>().Execute();

            var currentCity = _cityModel.GetCityIndex();

            // A null result short-circuits before startingMonument is read, so it lands in the
            // throwing branch.
            var hasTimeLockedMonumentInCurrentCity = lowestTimeLockedLevelSegment != null
                && lowestTimeLockedLevelSegment.startingMonument.city == currentCity;

            if (hasTimeLockedMonumentInCurrentCity) {
                _commandFactory.Get<TrackMissionsCommand>().Execute("eoc_screen");

                var showTimeLockedLevelsEndOfContentDialogCommand = 
                    _commandFactory.Get<ShowModalDialogCommand<
                        TimeLockedLevelsEndOfContentDialogRoot,
                        TimeLockedLevelsEndOfContentDialogRoot.Result>>();

                yield return showTimeLockedLevelsEndOfContentDialogCommand.ExecuteAsync(beforeShowCallback: null);

                if (showTimeLockedLevelsEndOfContentDialogCommand.UserAction == TimeLockedLevelsEndOfContentDialogRoot.Result.Ok) {
                    // With no recommended missions, the teasing tooltip is offered instead of the
                    // missions dialog.
                    var hasMissions = _missionsModel.recommendedMissions.Count > 0;

                    if (hasMissions) {
                        _commandFactory.Get<TrackMissionsCommand>().Execute("eoc_tap_button");

                        yield return _commandFactory.Get<ShowMissionsDialogCommand>().ExecuteAsync(
                            _missionsModel.recommendedMissions,
                            false,
                            false);
                    } else {
                        _commandFactory.Get<TryShowTeasingNodeTooltipAnimationCommand>().Execute();
                    }
                } else {
                    // The dialog dismisses itself with this result when its countdown reaches
                    // zero, so this branch runs without a button press.
                    if (showTimeLockedLevelsEndOfContentDialogCommand.UserAction == TimeLockedLevelsEndOfContentDialogRoot.Result.UnlockNextTimeLockedSegment) {
                        var lastBlocker = _cityModel.FindLastBuiltBlocker();
                        _commandFactory.Get<TrackUserRevealedHoodCommand>().Execute(lastBlocker, "eoc_dialog");
                        // Not yielded, so this coroutine ends without waiting for the reveal to
                        // finish.
                        _commandFactory.Get<RevealHoodCommand>().ExecuteAsync(lastBlocker);
                    } else if (showTimeLockedLevelsEndOfContentDialogCommand.UserAction == TimeLockedLevelsEndOfContentDialogRoot.Result.Cancel) {
                        _commandFactory.Get<TryShowTeasingNodeTooltipAnimationCommand>().Execute();
                    }
                }
            } else {
                // Reached whenever the current city has no time-locked segment, including when no
                // segment is returned at all.
                throw new UnityException("Teasing node pressed with no handling.");
            }
        }
    }
}
