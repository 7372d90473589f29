/*
 * Decides whether to open the missions view automatically and opens it, either as the Missions tab
 * of the map UI or as a dialog. Run stops early if the current context is invalid or a tutorial
 * was running, then throttles by comparing local now with the stored last auto-open time against a
 * configured minimum in minutes. It opens when missions are ready or when a spin-ad-wheel mission
 * gets added to the recommended list. The new auto-open time is written to the inventory before
 * the open is awaited.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class AutoOpenMissionsIfNeededCommand : AsyncCommand
    {
        [Inject]
        protected ContextModel _contextModel;
        [Inject]
        protected FeatureFlags _featureFlags;
        [Inject]
        protected UserDataModel _userDataModel;
        [Inject]
        protected MissionsModel _missionsModel;
        [Inject]
        protected CityTutorialsModel _cityTutorialsModel;
        [Inject]
        protected ConfigService _configService;
        [Inject]
        protected IDateTimeService _dateTimeService;
        [Inject]
        protected MapUIModel _mapUIModel;
        protected override IEnumerator Run()
        {
            if (!_contextModel.IsCurrentContextValid() || _cityTutorialsModel.wasATutorialRunning)
            {
                yield break;
            }

            var now = _dateTimeService.Now(DateTimeType.Local);
            var lastAutoOpenTime = _userDataModel.GetInventory().GetMissionsInventory().GetLastAutoOpenTime();
            // Elapsed minutes since the last auto-open. For example, last open 10:00 and now 10:45
            // gives 45, which passes a minimum of 30. Exactly 30 does not pass, because the test
            // is strictly greater.
            var minutesSinceLastAutoOpen = (now - lastAutoOpenTime).TotalMinutes;
            var minMinutesBetweenAutoOpens = _configService.GetConfig<MissionsConfig>().recommendedMissions.minMinutesBetweenAutoOpens;
            if (minutesSinceLastAutoOpen > minMinutesBetweenAutoOpens)
            {
                // This starts from whether any missions are ready; the ad-wheel helper below can
                // only turn it true, never false.
                var shouldAutoOpen = ReadyMissionsHelper.HasReadyMissions(_featureFlags, _userDataModel, _missionsModel);
                // Remove and Add in the helper act on this list object, which is the one read from
                // the missions model.
                var recommendedMissions = _missionsModel.recommendedMissions;
                AddAdWheelInstantMissionIfNeeded(ref recommendedMissions, ref shouldAutoOpen);

                if (shouldAutoOpen)
                {
                    // Saved before opening, so the throttle window starts even if the open below
                    // does not finish.
                    _userDataModel.ModifyInventory(new SetMissionsLastAutoOpenTimeTransaction(now));
                    if (_mapUIModel.IsUsingMapUI)
                    {
                        var mapUIRoot = SceneRoot.GetInstance<MapUIRoot>();
                        // Unity's bool conversion is false for a missing or destroyed root, in
                        // which case nothing opens although the time was already saved.
                        if (mapUIRoot)
                        {
                            // The callback handed to OpenTab reorders the tab content so the ad
                            // wheel mission sits first.
                            yield return mapUIRoot.OpenTab(MapUIRoot.Tab.Missions,
                                () =>
                                {
                                    PutAdWheelMissionOnTop(mapUIRoot);
                                });
                        }
                    }
                    else
                    {
                        // Without the map UI, the possibly extended recommended list goes to the
                        // dialog command.
                        yield return _commandFactory.Get<ShowMissionsDialogCommand>().ExecuteAsync(recommendedMissions, true, false);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the missions tab content on the map UI root and does nothing if it is absent.
        /// </summary>
        private static void PutAdWheelMissionOnTop(MapUIRoot mapUiRoot)
        {
            var missionMapUITabContent = mapUiRoot.GetContent<MissionMapUITabContent>();
            if (missionMapUITabContent)
            {
                missionMapUITabContent.PutAdWheelMissionOnTop();
            }
        }

        /// <summary>
        /// Acts only when the ad-wheel flag is on, recommended missions are unlocked, and the list
        /// has no SpinAdWheel mission yet. It builds one from the repeatable SpinAdWheel config
        /// and, if one is created, replaces a repeatable mission in the same bucket. Example: a
        /// repeatable mission in bucket 3 and a new ad wheel mission in bucket 3 means the old one
        /// is removed and the ad wheel mission is appended at the end.
        /// </summary>
        private void AddAdWheelInstantMissionIfNeeded(ref List<Mission> recommendedMissions, ref bool shouldAutoOpen)
        {
            if (_featureFlags.adWheelInstantMission && _userDataModel.GetProgress().IsFeatureUnlocked(UnlockableFeatures.RECOMMENDED_MISSIONS))
            {
                var missionTypeOnList = recommendedMissions.Find(m => m.type == Mission.Type.SpinAdWheel);
                if (missionTypeOnList == null)
                {
                    var repeatableMissionConfigs = _configService.GetConfig<MissionsConfig>().recommendedMissions.repeatableMissions.missions;
                    var adWheelConfig = repeatableMissionConfigs.Find(m => m.GetMissionType() == MissionConfig.MissionType.SpinAdWheel);
                    var spinAdWheelMission = _commandFactory.Get<CreateSpinAdWheelMissionCommand>().Execute(adWheelConfig);
                   
                    if (spinAdWheelMission != null)
                    {
                        // Only a repeatable mission is replaced; a non-repeatable mission sharing
                        // the bucket stays in the list.
                        var inList = recommendedMissions.Find(m => m.bucket == spinAdWheelMission.bucket && m.IsRepeatable());
                        if (inList != null)
                        {
                            recommendedMissions.Remove(inList);
                        }
                        recommendedMissions.Add(spinAdWheelMission);
                        shouldAutoOpen = true;
                    }
                }
            }
        }
    }
}
