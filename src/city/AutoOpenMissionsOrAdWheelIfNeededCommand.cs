/*
 * Decides whether to open the ad wheel dialog or the missions dialog automatically, and opens at
 * most one of them per run. Nothing opens until more than the configured number of minutes has
 * passed since the later of the two stored auto-open times. After that, the ad wheel takes its
 * turn only when the missions dialog was the last one auto-opened and an ad can be watched.
 * Otherwise the missions dialog opens if missions are ready, or if the instant spin-wheel mission
 * was added. Before either dialog is awaited, the chosen dialog's auto-open time is recorded and
 * user data is saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay;

namespace fenlevio.city {

    public class AutoOpenMissionsOrAdWheelIfNeededCommand : AsyncCommand {

        [Inject]
        protected ContextModel _contextModel;

        [Inject]
        protected FeatureFlags _featureFlags;

        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected MissionsModel _missionsModel;

        [Inject]
        public CityTutorialsModel _cityTutorialsModel;

        [Inject]
        protected ConfigService _configService;

        [Inject]
        public IVideoAdsService _videoAdsService;

        [Inject]
        public IReachabilityService _reachabilityService;

        [Inject]
        protected IDateTimeService _dateTimeService;

        protected override IEnumerator Run() {
            // An invalid context, or a tutorial that ran earlier, ends the command without showing
            // anything.
            if(!_contextModel.IsCurrentContextValid() || _cityTutorialsModel.wasATutorialRunning) {
                yield break;
            }

            // The auto-open times are later stored from this same local DateTime.Now, so the
            // comparisons below use one clock.
            DateTime now = DateTime.Now;
            DateTime lastMissionAutoOpenTime = _userDataModel.GetInventory().GetMissionsInventory().GetLastAutoOpenTime();
            DateTime lastAdWheelAutoOpenTime = _userDataModel.GetInventory().GetAdWheelInventory().GetLastAutoOpenTime();
            // Equal times, such as two values that were never set, count as the ad wheel being
            // last, so the missions branch is taken.
            bool wasLastAutoOpenMission = lastMissionAutoOpenTime > lastAdWheelAutoOpenTime;
            DateTime lastAutoOpenTime = wasLastAutoOpenMission ? lastMissionAutoOpenTime : lastAdWheelAutoOpenTime;
            // For example, a last open at 10:00 and now at 10:45 gives 45 minutes, which passes a
            // minimum of 30 because the check below is strictly greater.
            double minutesSinceLastAutoOpen = (now - lastAutoOpenTime).TotalMinutes;
            int minMinutesBetweenAutoOpens = _configService.GetConfig<MissionsConfig>().recommendedMissions.minMinutesBetweenAutoOpens;

            if(minutesSinceLastAutoOpen > minMinutesBetweenAutoOpens) {
                // Requiring wasLastAutoOpenMission makes the dialogs alternate, so the ad wheel
                // never auto-opens twice in a row.
                if(_featureFlags.adWheelAutoOpen && wasLastAutoOpenMission && AdWheelQueries.IsPossibleToWatchAnAd(_userDataModel, _configService, _videoAdsService, _reachabilityService, _dateTimeService)) {
                    // The time is stored and saved before control waits on the dialog, so the
                    // cooldown is already persisted while the dialog is open.
                    _userDataModel.ModifyInventory(new SetAdWheelLastAutoOpenTimeTransaction(now));
                    _commandFactory.Get<SaveUserDataCommand>().Execute();
                    yield return _commandFactory.Get<ShowModalDialogCommand<AdWheelDialogRoot>>().ExecuteAsync();
                } else {
                    bool shouldShowMissionDialog = ReadyMissionsHelper.HasReadyMissions(_featureFlags, _userDataModel, _missionsModel);
                    // Copying the list keeps the changes made in ConfigureForAdWheelInstantMission
                    // out of the model's own list.
                    var recommendedMissions = new List<Mission>(_missionsModel.recommendedMissions);

                    // This call can add a spin-wheel mission and set the flag to true even when
                    // HasReadyMissions returned false.
                    ConfigureForAdWheelInstantMission(ref recommendedMissions, ref shouldShowMissionDialog);

                    if(shouldShowMissionDialog) {
                        _userDataModel.ModifyInventory(new SetMissionsLastAutoOpenTimeTransaction(now));
                        _commandFactory.Get<SaveUserDataCommand>().Execute();
                        yield return _commandFactory.Get<ShowModalDialogCommand<MissionsDialogRoot>>().ExecuteAsync(root => {
                            root.Configure(recommendedMissions, true, false);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Changes nothing unless the adWheelInstantMission flag is set and the list has no
        /// SpinAdWheel mission. In that case it builds a spin-wheel mission from the repeatable
        /// config and puts it in place of any repeatable mission in the same bucket. If the create
        /// command returns null, both the list and the flag stay as they were.
        /// </summary>
        private void ConfigureForAdWheelInstantMission(ref List<Mission> recommendedMissions, ref bool shouldShowMissionDialog) {
            if(_featureFlags.adWheelInstantMission) {
                /*
                 * We can't really depend on spin ad wheel type mission to be present on the list always
                 * GetMissionForRecommendedMissions(...) might select another type of mission.
                 * On top of the timed unlock of the repeatable missions.
                 */
                bool haveSpinWheelMission = recommendedMissions.Find(m => m.type == Mission.Type.SpinAdWheel) != null;
                if(!haveSpinWheelMission) {
                    List<RepeatableMissionConfig> repeatable = _configService.GetConfig<MissionsConfig>().recommendedMissions.repeatableMissions.missions;
                    RepeatableMissionConfig wheelRepeatableMissionConfig = repeatable.Find(m => m.GetMissionType() == MissionConfig.MissionType.SpinAdWheel);
                    Mission spinAdWheelMission = _commandFactory.Get<CreateSpinAdWheelMissionCommand>().Execute(wheelRepeatableMissionConfig);

                    // A null result skips the whole change, so the dialog decision rests only on
                    // ready missions.
                    if(spinAdWheelMission != null) {
                        /*
                         * The bucket from the recommended missions might contain a repeatable mission already.
                         * Since we will add a mission of the same bucket later, we should remove that first.
                         * If we have a non-repeatable mission, then it will show its own panel anyhow.
                         */
                        Mission repeatableInBucket = recommendedMissions.Find(m => m.bucket == spinAdWheelMission.bucket && m.IsRepeatable());
                        // Only a repeatable mission in the matching bucket is removed, so the list
                        // keeps at most one repeatable mission for that bucket.
                        if(repeatableInBucket != null) {
                            recommendedMissions.Remove(repeatableInBucket);
                        }
                        recommendedMissions.Add(spinAdWheelMission);
                        shouldShowMissionDialog = true;
                    }
                }
            }
        }
    }
}
