/*
 * For each config, creates SlidingBouncerData, configures its culling, has the engine create the
 * bouncer, registers it in the reference map by config id, and then builds a sliding-type hinge
 * for it.
 */
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class BuildSlidingBouncersCommand : BaseCommand
	{
		[Inject]
		protected GameplayEngines _gameplayEngines;

		[Inject]
		protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		public void Execute(IEnumerable<SlidingBouncerConfig> bouncers, LevelElementsReferenceMapping referenceMap)
		{
            BuildBouncers(bouncers, referenceMap);
        }

        private void BuildBouncers(IEnumerable<SlidingBouncerConfig> bouncers, LevelElementsReferenceMapping referenceMap)
        {
            foreach (var bouncerConfig in bouncers)
            {
                var bouncerData = new SlidingBouncerData();
                _gameplayNoAllocCommands.ConfigurePhysicsCullingDataCommand.Execute(bouncerData);

                var creationVO = new SlidingBouncersEngine.CreateBouncerVO(bouncerConfig, bouncerData);
                _gameplayEngines.slidingBouncersEngine.CreateBouncer(creationVO);
                // The indexer overwrites on a duplicate id. The entry is what the sliding hinge
                // anchor build, run later with the same map, can look up.
                referenceMap.createdSlidingBouncers[bouncerConfig.id] = bouncerData;

                _gameplayNoAllocCommands.BuildHingeForBouncerCommand.Execute(HingeType.Sliding, bouncerData);
            }
        }
    }
}
