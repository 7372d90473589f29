/*
 * Builds the recommended mission list for a player progression state. Non-repeatable missions
 * configured for the state's type come first, then repeatable missions, and isDryRun is passed
 * through to both generators. A few special mission types are then moved to the front.
 */
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;
using Random = UnityEngine.Random;
using Facebook.Unity;

namespace fenlevio.city
{
    public class CreateRecommendedMissionsCommand : BaseCommand
    {
        [Inject]
        protected ConfigService _configService;

        public List<Mission> Execute(PlayerProgressionState state, bool isDryRun)
        {
            var missions = new List<Mission>();
            var missionsConfig = _configService.GetConfig<MissionsConfig>();

            // generate non repeatable
            var nonRepeatableConfigs = missionsConfig.recommendedMissions.nonRepeatableMissions.Get(state.type);
            // A null lookup means this state type has no non-repeatable configs, so only
            // repeatable missions are generated.
            if (nonRepeatableConfigs != null)
            {
                var nonRepeatableMissions = _commandFactory.Get<GenerateNonRepeatableMissionsCommand>().Execute(nonRepeatableConfigs, state, isDryRun);
                missions.AddRange(nonRepeatableMissions);
            }

            // generate repeatable
            var repeatableConfigs = missionsConfig.recommendedMissions.repeatableMissions.missions;
            var repeatableMissions = _commandFactory.Get<GenerateRepeatableMissionsCommand>().Execute(repeatableConfigs, state, isDryRun);
            missions.AddRange(repeatableMissions);

            // put special missions always first
            PutMissionFirst(Mission.Type.TimedEvent, ref missions);
            PutMissionFirst(Mission.Type.CoffeeRushReachMonument, ref missions);
            PutMissionFirst(Mission.Type.CoffeeRushUpgradeToTier2, ref missions);
            PutMissionFirst(Mission.Type.CoffeeRushUpgradeToTier3, ref missions);

            return missions;
        }

        /// <summary>
        /// Find returns only the first mission of the given type, so only that one moves to the
        /// front; further missions of the same type keep their places.
        /// </summary>
        private void PutMissionFirst(Mission.Type missionTypeToPutFirst, ref List<Mission> missions)
        {
            var missionTypeOnList = missions.Find(m => m.type == missionTypeToPutFirst);
            if (missionTypeOnList != null)
            {
                missions.Remove(missionTypeOnList);
                missions.Insert(0, missionTypeOnList);
            }
        }
    }
}
