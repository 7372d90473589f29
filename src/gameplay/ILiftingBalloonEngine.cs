/*
 * Contract for creating and destroying lifting balloons; SetLevelHeight passes in the level's
 * height as a float.
 */
using UnityEngine;
using Alsanor.Signals;
using fenlevio.gameplay.config;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
	public interface ILiftingBalloonEngine : IBaseEngine
	{
		void CreateBalloon (LiftingBalloonEngine.CreateBalloonVO balloons);
		void DestroyBalloon (LiftingBalloonData balloon);
		void SetLevelHeight (float levelHeight);
	}
}
