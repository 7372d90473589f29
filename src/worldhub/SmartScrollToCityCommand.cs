using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.worldhub
{
	/**
	 * A normal `ScrollToMiniature` may accidentally unlock a new city or trigger
	 * the previous/next city arrows buttons. This command uses a pretty high scroll speed
	 * to simulate a natural scroll interaction from a Player.
	 */
	public class SmartScrollToCityCommand : BaseAsyncCommand
	{
		[Inject]
		protected IBlockInputEngine _blockInputEngine;
		[Inject]
		protected IWorldHubEngine _worldHubEngine;

		public SmartScrollToCityCommand() { }

		public Coroutine ExecuteAsync(int destinationCity)
		{
			return StartCoroutine(Run(destinationCity));
		}

		/// <summary>
		/// Input stays locked for the whole scroll so taps cannot unlock a city or trigger the
		/// arrow buttons mid-scroll.
		/// </summary>
		private IEnumerator Run(int destinationCity)
		{
			BlockInputToken blockToken = _blockInputEngine.LockInput("ScrollToCity");

			int currentCity = _worldHubEngine.GetCurrentCity();
			// The duration depends on both the current and the destination city.
			float time = _worldHubEngine.TimeToScroll(currentCity, destinationCity);
			yield return _worldHubEngine.ScrollToMiniature(destinationCity, time);

			// Reached only if the scroll finishes; if the coroutine is stopped first, input stays
			// locked.
			_blockInputEngine.UnlockInput(blockToken);
		}
	}
}
