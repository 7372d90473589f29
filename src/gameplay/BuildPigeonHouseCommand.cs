/*
 * Creates pigeon houses from configs. Each house gets five bubbles looked up by reference id,
 * linked back to the house, plus its camera scroll offset and ammo. Its culling data is then
 * configured, the engine creates it at its grid position, and it is added to the model. Once every
 * house exists, idle animations start on the model's lowest house, if there is one.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class BuildPigeonHouseCommand : BaseCommand
	{
		[Inject]
		protected GameplayEngines _gameplayEngines;

		[Inject]
		protected PigeonHouseModel _pigeonHouseModel;

		[Inject]
		protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		public void Execute(IEnumerable<config.PigeonHouseConfig> pigeonHouseConfigs, LevelElementsReferenceMapping referenceMap)
		{
			foreach (var pigeonHouseConfig in pigeonHouseConfigs)
			{
				PigeonHouseData data = new PigeonHouseData();
				// The positions 0 to 4 are cast to PigeonHouseBubblePosition, so each config needs
				// at least five bubble entries.
				for (int i = 0; i < 5; i++)
				{
					data.SetBubble((PigeonHouseBubblePosition) i, SetupBubbleDataFromReference(pigeonHouseConfig.bubbles[i], data, referenceMap));

				}

				data.cameraScrollOffset = pigeonHouseConfig.cameraScrollOffset;
				data.ammo = pigeonHouseConfig.ammo;

				_gameplayNoAllocCommands.ConfigurePhysicsCullingDataCommand.Execute(data);
				_gameplayEngines.pigeonHouseEngine.CreateHouse(data, pigeonHouseConfig.gridX, pigeonHouseConfig.gridY);
				_pigeonHouseModel.pigeonHouses.Add(data);
			}

			if (_pigeonHouseModel.LowestPigeonHouse != null)
			{
				_gameplayEngines.pigeonHouseEngine.ActivatePigeonIdleAnimations(_pigeonHouseModel.LowestPigeonHouse);
			}
		}

		private static BubbleData SetupBubbleDataFromReference(int reference, PigeonHouseData pigeonHouse, LevelElementsReferenceMapping referenceMap)
		{
			// A reference of -1 gives an empty slot (null). Any other value must be a key in
			// createdBubbles, or the indexer throws.
			BubbleData bubbleData = (reference == -1 ? null :  referenceMap.createdBubbles[reference]);
			if (bubbleData != null)
			{
				bubbleData.pigeonHouse = pigeonHouse;
			}
			return bubbleData;
		}
	}
}
