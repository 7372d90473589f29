/*
 * Contract for the objective balloon engine: setup from a value object, a side flame effect,
 * escaping through the level bottom, position queries, teleporting to a height and pushing
 * balloons inside a circular area. Signals report grid nodes and breakable bouncers passing a
 * balloon, and a balloon reaching a new height.
 */
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IObjectiveBalloonEngine : IBaseEngine
    {
		void Setup(ObjectiveBalloonEngine.SetupBalloonVO balloonVo);
		void ShowSideFlameEffect(ObjectiveBalloonData balloonData);
		void EscapeLevelBottom(ObjectiveBalloonData objectiveBalloon);

		Vector3 GetBalloonPosition (ObjectiveBalloonData objectiveBalloonData);
		/// <summary>
		/// Overload with no balloon argument.
		/// </summary>
		Vector3 GetBalloonPosition ();
		void TeleportBallonTo (float height);
		void ApplyForceToObjectiveBalloonInArea (CircularAreaVO circle, Vector2 force);

		Signal<GridNodeData, ObjectiveBalloonData> GridNodePassedBalloon { get; }
		Signal<BreakableBouncerData, ObjectiveBalloonData> BreakableBouncerPassedBalloon { get; }
		Signal<ObjectiveBalloonData, float> BalloonReachedNewHeight { get; }
    }

}
