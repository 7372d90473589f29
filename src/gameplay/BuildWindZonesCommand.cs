using System.Collections.Generic;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
	public class BuildWindZonesCommand : BaseCommand
	{
		[Inject] protected GameplayEngines _gameplayEngines;
		[Inject] protected GameplayNoAllocCommands _gameplayNoAllocCommands;

		/// <summary>
		/// Zones are created from the bottom of the level up, because the engine checks them in
		/// that order. The deserializer reuses one config instance, so the values are copied out
		/// first.
		/// </summary>
		public void Execute(IEnumerable<WindZoneConfig> windZoneConfigs)
		{
			var zones = new List<KeyValuePair<WindZoneData, Vec2>>();
			var scales = new List<float>();
			foreach (WindZoneConfig windZoneConfig in windZoneConfigs)
			{
				var windZoneData = new WindZoneData
				{
					direction = windZoneConfig.direction,
					force = windZoneConfig.force
				};
				zones.Add(new KeyValuePair<WindZoneData, Vec2>(windZoneData, windZoneConfig.transform.pos));
				scales.Add(windZoneConfig.transform.scl.y);
			}

			var order = new List<int>(zones.Count);
			for (int i = 0; i < zones.Count; i++)
			{
				order.Add(i);
			}

			order.Sort((a, b) => zones[a].Value.y.CompareTo(zones[b].Value.y));

			foreach (int i in order)
			{
				var windZoneData = zones[i].Key;
				// Culling data must exist before the engine creates the zone, which configures it.
				_gameplayNoAllocCommands.ConfigurePhysicsCullingDataCommand.Execute(windZoneData);
				_gameplayEngines.windZoneEngine.Create(windZoneData, zones[i].Value.ToVector3(), scales[i]);
			}
		}
	}
}
