/*
 * Provides overlay sprites and screen-space positions, converts world points to screen points, and
 * starts a helicopter release as a yieldable Coroutine.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IScrollingOverlayEffectsEngine : IBaseEngine, IInjectable
    {
        Sprite GetObjectiveCollectibleSprite();
        Sprite GetGoldenHingeSprite();
        Vector2 GetObjectiveTargetScreenPosition();
        Vector2 WorldToScreenPoint(Vector3 position);
        Coroutine ReleaseHelicopter(Vector2 position);
    }
}
