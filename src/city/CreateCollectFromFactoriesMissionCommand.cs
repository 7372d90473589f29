/*
 * Builds a CollectFromFactories mission listing every built factory whose fill ratio has reached
 * 1, or returns null when none has. The ratio comes from FactoryResourceCalculator, using the
 * factory's config, its saved progress and a single UTC time. The full factories' paths are stored
 * in the mission's levelOptions instead of a single target.
 */
using System;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
	public class CreateCollectFromFactoriesMissionCommand : BaseCommand
	{
		public CreateCollectFromFactoriesMissionCommand()
		{
		}

		public Mission Execute(RepeatableMissionConfig config)
		{
			Mission mission = null;
			List<NodePath> fullFactories = new List<NodePath>();
			// now is read once, so every factory is judged at the same instant.
			DateTime now = this._dateTimeService.Now(DateTimeType.Utc);
			using (List<NodePath>.Enumerator enumerator = this._cityModel.GetBuildingsPaths().GetEnumerator())
			{
                    while (enumerator.MoveNext())
                    {
                        NodePath current = enumerator.Current;
                        if (this._cityModel.IsBuildingBuilt(current) && this._cityModel.GetBuildingType(current) == BuildingType.Factory)
                        {
                            IBuildingProgressReadonly buildingProgress = this._userDataModel.GetProgress().GetCurrentCityProgress().GetBuildingProgress(current);
                            // A built factory without building progress or factory progress is
                            // logged and ends the whole scan. Factories already found full before
                            // it are still returned.
                            if (buildingProgress == null || buildingProgress.GetFactoryProgress() == null)
                            {
                                SBDebug.LogError("Invalid factory state, it's not built yet", new object[]
                                {
                                    current.ToString()
                                });
                                break;
                            }
                            IFactoryProgressReadonly factoryProgress = buildingProgress.GetFactoryProgress();
                            FactoryNodeConfig factoryNodeConfig = this._cityModel.GetCityConfig().GetFactoryNodeConfig(current);
                            float ratio = this._factoryResourceCalculator.GetRatio(factoryNodeConfig, factoryProgress, now);
                            // A ratio of 1 or more counts as full; for example, 0.99 is skipped.
                            if (ratio >= 1f)
                            {
                                fullFactories.Add(current);
                            }
                        }
                    }
                }

			if (fullFactories.Count > 0)
			{
				mission = new Mission
				{
					type = Mission.Type.CollectFromFactories,
					bucket = config.bucket,
					priority = config.priority
				};
				mission.levelOptions = fullFactories;
			}
			return mission;
		}

		[Inject]
		protected CityModel _cityModel;

		[Inject]
		protected FactoryResourceCalculator _factoryResourceCalculator;

		[Inject]
		protected UserDataModel _userDataModel;

		[Inject]
		protected IDateTimeService _dateTimeService;
	}
}
