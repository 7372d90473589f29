/*
 * Color splash power-up steps: activation, and per spawner a launch from a position, a flight to a
 * bubble, a color animation on that bubble and a kill animation, plus a query for the spawner's
 * position. Steps that return Coroutine can be yielded on, while PlayActivation and
 * PlayColorAnimation return nothing to wait for.
 */
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IColorSplashPowerUpSubEngine : IBaseEngine, IInjectable
    {
        void PlayActivation(ColorSplashPowerUpData colorSplashPowerUpData);

        Coroutine LaunchSpawnerAnimation(ColorSplashSpawnerData spawnerData, Vector2 position);

        Coroutine FlyToBubble(ColorSplashSpawnerData spawnerData, BubbleData bubbleData);

        void PlayColorAnimation(ColorSplashSpawnerData spawnerData, BubbleData bubbleData);

        Coroutine KillSpawnerAnimation(ColorSplashSpawnerData spawnerData);

        Vector2 GetSpawnerPosition(ColorSplashSpawnerData spawnerData);
    }
}
