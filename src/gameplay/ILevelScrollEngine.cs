/*
 * Level scroll engine: set up with level height and objective type, moved per time step, jumped
 * forward, stopped at once or with deceleration, and queried for screen and culling Y values and
 * completion percent; signals report scroll start, scroll stop and reaching the level top.
 */
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface ILevelScrollEngine : IBaseEngine, IInjectable
    {
        /// <summary>
        /// ObjectiveType is fully qualified because fenlevio.gameplay.config is not imported in
        /// this file.
        /// </summary>
        void Setup(float levelHeight, fenlevio.gameplay.config.ObjectiveType objectiveType);

        void JumpForward(float height);

        void Move(float dt);

        void StopWithDeceleration(float dt);

        void Stop();

        bool IsMoving();

        float GetCurrentScreenTopY();

        float GetCurrentScreenMiddleY();

        float GetCurrentCullingTopY();

        /// <summary>
        /// Returns a whole-number percent, so fractional progress is not exposed.
        /// </summary>
        int GetLevelCompletionPercent();

        Signal StartedScrollingSignal { get; }

        Signal StoppedScrollingSignal { get; }

        Signal ReachedLevelTopSignal { get; }

        float DistanceAllowedToMove { get; }

        ILevelScrollSensors LevelScrollSensors { get; }
    }
}
