/*
 * Plays the teasing node tooltip animation on the city engine, but only when such a node is
 * active.
 */
using UnityEngine;
using fenlevio.foundation;


namespace fenlevio.city
{
	public class TryShowTeasingNodeTooltipAnimationCommand : BaseCommand
	{
		[Inject]
		protected ICityEngine _cityEngine;

		public void Execute()
		{
			if (_cityEngine.HasTeasingNodeActive())
			{
				_cityEngine.ShowTeasingNodeTooltipAnimation();
			}
		}
	}
}
