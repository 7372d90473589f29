using System.Collections.Generic;
using JetBrains.Annotations;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class BuildGeysersCommand : BaseCommand
	{
		[Inject] protected GameplayEngines _gameplayEngines;
		[Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		[UsedImplicitly]
		public void Execute(IEnumerable<GeyserConfig> geyserConfigs)
		{
			foreach (GeyserConfig geyserConfig in geyserConfigs)
			{
				var geyserData = new GeyserData
				{
					length = geyserConfig.length,
					startsFirst = geyserConfig.startsFirst
				};

				// It is important to call this BEFORE the geyser/node behaviour is created to make sure the colliders
				// properly interact with #CollisionTogglingCollider020
				_gameplayNoAllocCommands.ConfigurePhysicsCullingDataCommand.Execute(geyserData);

				_gameplayEngines.geyserEngine.Create(
					geyserData,
					geyserConfig.transform.pos.ToVector3(),
					geyserConfig.transform.rot.ToQuaternion(),
					geyserConfig.width
					);
			}
		}
	}
}
