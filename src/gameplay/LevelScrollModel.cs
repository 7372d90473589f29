/*
 * Plain public fields holding the level's scroll state, timing and top Y values, plus a flag for
 * blocking scrolling.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public class LevelScrollModel : IInjectable
	{
		public LevelScrollState state = LevelScrollState.NotTriggered;
		public float notTriggeredTime;
		public float currentScreenTopY;
		public float currentCullingTopY;

		public bool isScrollingBlocked;
	}
}
