/*
 * Golem bubble lifecycle: create, refresh visuals relative to an effect center, and destroy after
 * an animation delay with a flag for fire as the cause.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IGolemBubbleEngine : IBaseEngine, IInjectable
    {
        void Create(GolemBubbleData golemBubbleData);

       void RefreshVisuals(GolemBubbleData golemBubbleData, Vector2 effectCenterPosition);

        void Destroy(GolemBubbleData golemBubbleData, float animationDelay, bool isCausedByFire);
    }
}
