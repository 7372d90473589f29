/*
 * Supplies the non-repeatable rules to the base recommended-mission generator through its
 * overrides. These cover whether a config's bucket gets a mission, which creation command builds
 * it, the sort order, the count cap and the history transaction to store. A bucket is generated
 * when the progression state changed, for bucket 1, or when the city has no history for that
 * bucket. It is also generated when that history is older than the configured refresh time or
 * recorded the same mission type as the config. Generated missions are tagged with their config
 * type so the history can record it.
 */
using System;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class GenerateNonRepeatableMissionsCommand : BaseGenerateRecommendedMissionsCommand<MissionConfig>
    {
        [Inject]
        protected MissionsModel _missionsModel;

        protected override bool ShouldGenerateMission(MissionConfig config, PlayerProgressionState progressionState)
        {
            var missionsInventory = _userDataModel.GetInventory().GetMissionsInventory();
            var lastestProgressionState = _missionsModel.playerProgressionState;

            // if stack changed, restart non-repeatable missions
            var stackChanged = (object)lastestProgressionState != (object)progressionState;
            if (stackChanged)
            {
                return true;
            }

            // Bucket 1 always gets a mission, whatever its history.
            var isFirstNonRepeatableMissionBucket = config.bucket == 1;
            if (isFirstNonRepeatableMissionBucket)
            {
                return true;
            }

            // this is the first activation of non repeatable mission
            var currentCity = _userDataModel.GetProgress().GetWorldProgress().GetCurrentCity();
            var bucket = config.bucket;
            var missionBucketPath = new MissionBucketPath(currentCity, bucket);
            // History is keyed by the current city and the bucket, so a bucket with no entry in
            // this city is always generated.
            var nonRepeatableMissionHistory = missionsInventory.GetNonRepeatableMissionHistory(missionBucketPath);
            if (nonRepeatableMissionHistory == null)
            {
                return true;
            }

            // if bucket has been refreshed long enough
            var utcNow = _dateTimeService.Now(DateTimeType.Utc);
            var missionRefreshTimeMinutes = _configService.GetConfig<MissionsConfig>().recommendedMissions.nonRepeatableMissions.bucketRefreshTimeMinutes;
            bool hasExpired = (utcNow - nonRepeatableMissionHistory.GetCreatedAt()).TotalMinutes > missionRefreshTimeMinutes;
            if (hasExpired)
            {
                return true;
            }
            
            // if mission type is the same
            var missionType = nonRepeatableMissionHistory.GetConfigMissionType();
            // An unexpired bucket is regenerated only for the same mission type it last held; a
            // different type returns false.
            if (missionType == config.GetMissionType())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Dispatches on the config's mission type to a creation command; the BeatALevel variants
        /// differ only in the number and branch flag they pass.
        /// </summary>
        protected override Mission GenerateMission(MissionConfig config, PlayerProgressionState progressionState)
        {
            Mission result = null;

            var missionType = config.GetMissionType();
            switch (missionType)
            {
                case MissionConfig.MissionType.BeatNextLevel:
                    result = _commandFactory.Get<CreateBeatNextLevelMissionCommand>().Execute(config);

                    break;
                case MissionConfig.MissionType.BeatALevelT2:
                    result = _commandFactory.Get<CreateBeatALevelMissionCommand>().Execute(config, progressionState, 2, true);

                    break;
                case MissionConfig.MissionType.BeatALevelT3:
                    result = _commandFactory.Get<CreateBeatALevelMissionCommand>().Execute(config, progressionState, 3, true);

                    break;
                case MissionConfig.MissionType.BeatASidebranchLevelT1:
                    result = _commandFactory.Get<CreateBeatALevelMissionCommand>().Execute(config, progressionState, 1, mainBranch: false);

                    break;
                case MissionConfig.MissionType.BeatASidebranchLevelT2:
                    result = _commandFactory.Get<CreateBeatALevelMissionCommand>().Execute(config, progressionState, 2, mainBranch: false);

                    break;
                case MissionConfig.MissionType.BeatASidebranchLevelT3:
                    result = _commandFactory.Get<CreateBeatALevelMissionCommand>().Execute(config, progressionState, 3, mainBranch: false);

                    break;
                case MissionConfig.MissionType.Trade:
                    result = _commandFactory.Get<CreateTradeMissionCommand>().Execute(config, progressionState);

                    break;
                case MissionConfig.MissionType.BuildFactoryOrRestaurantCloseToCompletion:
                    // The three build variants share one command and differ only in the Completion
                    // value: Close, Far or Any.
                    result = _commandFactory.Get<CreateBuildFactoryOrRestaurantMissionCommand>().Execute(config, progressionState, CreateBuildFactoryOrRestaurantMissionCommand.Completion.Close);

                    break;
                case MissionConfig.MissionType.BuildFactoryOrRestaurantFarFromCompletion:
                    result = _commandFactory.Get<CreateBuildFactoryOrRestaurantMissionCommand>().Execute(config, progressionState, CreateBuildFactoryOrRestaurantMissionCommand.Completion.Far);

                    break;
                case MissionConfig.MissionType.BuildFactoryOrRestaurant:
                    result = _commandFactory.Get<CreateBuildFactoryOrRestaurantMissionCommand>().Execute(config, progressionState, CreateBuildFactoryOrRestaurantMissionCommand.Completion.Any);

                    break;
                case MissionConfig.MissionType.UpgradeFactory:
                    result = _commandFactory.Get<CreateUpgradeFactoryMissionCommand>().Execute(config, progressionState);

                    break;
                case MissionConfig.MissionType.BuildMonument:
                    result = _commandFactory.Get<CreateBuildMonumentMissionCommand>().Execute(config);

                    break;
                case MissionConfig.MissionType.BuildRoadblock:
                    result = _commandFactory.Get<CreateBuildRoadblockMissionCommand>().Execute(config);

                    break;
                case MissionConfig.MissionType.GoToCity:
                    result = _commandFactory.Get<CreateGoToCityMissionCommand>().Execute(config);

                    break;
                default:
                    
                    // An unsupported type is logged and leaves result null.
                    SBDebug.LogError("Unsupported nonrepeatable mission type", missionType.ToString());
                    break;

            }
            
            // Only a created mission is tagged, so a null result stays null.
            if (result != null)
            {
                // fill mission type to be stored in MissionBucketHitory
                result.configMissionType = missionType;
            }

            return result;
        }

        protected override void Sort(List<Mission> result)
        {
            // Ascending by bucket, then by priority within a bucket. For example, (b2,p1),
            // (b1,p5), (b1,p3) sorts to (b1,p3), (b1,p5), (b2,p1). List.Sort is unstable, so full
            // ties keep no fixed order.
            result.Sort((m1, m2) =>
            {
                return m1.bucket == m2.bucket ? m1.priority.CompareTo(m2.priority) : m1.bucket.CompareTo(m2.bucket);
            });
        }

        /// <summary>
        /// Read from the config on every access.
        /// </summary>
        protected override int MaxCount
        {
            get { return _configService.GetConfig<MissionsConfig>().recommendedMissions.nonRepeatableMissions.maxCount; }
        }

        /// <summary>
        /// Records the bucket history with isRepeatable false, keeping it apart from repeatable
        /// mission history.
        /// </summary>
        protected override BaseInventoryTransaction GetHistoryTransaction(MissionBucketPath path, MissionBucketHistory history)
        {
            return new SetMissionHistoryTransaction(path, history, isRepeatable: false);
        }
    }
}
