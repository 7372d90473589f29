/*
 * Creates one spikes object per config through the spikes engine, each with new SpikesData;
 * nothing is registered in a reference map.
 */
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class BuildSpikesCommand : BaseCommand
	{
		[Inject]
		protected GameplayEngines _gameplayEngines;

		public void Execute(IEnumerable<config.SpikesConfig> spikesConfigs)
		{
			foreach (var spikesConfig in spikesConfigs)
			{
				_gameplayEngines.spikesEngine.CreateSpikes(new SpikesEngine.CreateSpikesVO(spikesConfig, new SpikesData()));			
			}
		}
	}
}
