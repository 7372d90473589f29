/*
 * Attaches anti-gravity add-ons to the grid nodes built for a level. It first gives the engine the
 * scroll engine's screen top. Then, for each config, it resolves the referenced grid node, links
 * the new data back to that node and has the engine create the add-on.
 */
using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay {
	public class BuildAntiGravityAddOnsCommand : BaseCommand
	{
		[Inject]
		protected GameplayEngines _gameplayEngines;

		[Inject]
		protected ILevelScrollEngine _levelScrollEngine;

		public void Execute(IEnumerable<AntiGravityAddOnConfig> antiGravs, LevelElementsReferenceMapping referenceMap)
		{
			if (_gameplayEngines.AntiGravityAddOnEngine != null) {
				_gameplayEngines.AntiGravityAddOnEngine.RegisterTopOfScreen(((LevelScrollEngine)_levelScrollEngine).screenTop);
			}

			foreach (AntiGravityAddOnConfig anti in antiGravs)
			{
				int gridNodeReferenceId = anti.referenceId;

				// A reference id of -1 marks an unresolved node; such a config is logged and
				// skipped.
				if (gridNodeReferenceId == -1)
				{
					SBDebug.LogError("unresolved reference for anti-gravity add-on");
				}
				else
				{
					GridNodeData gridNodeData = referenceMap.createdGridNodes[gridNodeReferenceId];

					AntiGravityAddOnData data = new AntiGravityAddOnData
					{
						gridNode = gridNodeData,
						lift = anti.lift
					};

					gridNodeData.antiGravityData = data;

					_gameplayEngines.AntiGravityAddOnEngine.Create(data);
				}
			}
		}
	}
}
