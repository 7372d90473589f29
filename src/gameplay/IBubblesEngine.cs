/*
 * Bubble physics and visuals engine. It publishes collision signals for bubble pairs, bubble and
 * lifting balloon, and bubble and obstacle; creates, removes, drops, shoots and repositions
 * bubbles; reports their position, rotation and velocity; and plays flash, explode and color
 * change animations. A settable IColorSequencerSubEngine property exposes transition and indicator
 * operations that parallel PlayColorChangeTransition and BuildColorSequencerIndicators here.
 */
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IBubblesEngine : IBaseEngine, IInjectable
    {
        /// <summary>
        /// Carries both bubbles directly, while the next signal carries them wrapped in a
        /// BubbleBubbleCollisionVO.
        /// </summary>
        Signal<BubbleData, BubbleData> BubbleBubblePreCollidesSignal { get;}
        Signal<BubblesEngine.BubbleBubbleCollisionVO> BubbleBubbleCollidesSignal { get;}
        Signal<BubbleData, LiftingBalloonData> BubbleLiftingBalloonCollisionSignal { get; }

        Signal<BubbleData, BubbleCollisionVO> BubbleObstacleCollidesSignal  { get;}
        void CreateBubble(BubblesEngine.GridBubbleVO gridBubble);

        void UpdateBubblePhysicsConfiguration(BubbleData bubble);

        void RemoveBubble(BubbleData bubbleData);

        void DropBubble(BubbleData droppingBubble);

        void SpawnAndShootBubble(BubbleData bubble, float angle, Vector3 startPosition);

        Vector2 GetBubblePosition(BubbleData bubble);
        Quaternion GetBubbleRotation(BubbleData bubble);
        Vector2 GetBubbleVelocity(BubbleData bubble);

        void MakeBubbleCollisionDiscrete(BubbleData bubble);

        /// <summary>
        /// Checks for free space next to the bubble in the given PowerUpSpawningDirection and
        /// returns the answer as a bool.
        /// </summary>
        bool CheckFreeSpace(BubbleData bubble, PowerUpSpawningDirection direction);

        void MakeBubbleFallThrough(BubbleData bubbleData);

        void UpdateBubbleAppearanceColor(BubbleData bubbleData);

        Coroutine StartFlashBubbleAnimation(BubbleColor color, Vector2 position, Quaternion rotation);

        Coroutine StartExplodeBubbleAnimation(BubbleColor color, Vector2 position, Quaternion rotation, float delay);

        /// <summary>
        /// Has a setter, so the sub-engine can be supplied after the engine is constructed.
        /// </summary>
        IColorSequencerSubEngine ColorSequencerSubEngine { get; set; }

        void PlayColorChangeTransition(BubbleData bubble, BubbleColor oldColor, float delay);

        /// <summary>
        /// List is fully qualified because System.Collections.Generic is not imported in this file.
        /// </summary>
        void BuildColorSequencerIndicators(System.Collections.Generic.List<BubbleData> bubbles);
    }
}
