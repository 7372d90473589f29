/*
 * Fireball cannon: shown and hidden, fed drag, tap and per-frame time input, and it requests a
 * shot through RequestShootFireball, carrying a ShootFireballVO.
 */
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IFireballCannonEngine : IBaseEngine, IInjectable
    {
        void Show();

        void Shoot();

        void Hide();

        void HandleDragInput(Vector2 position, GameplayInputEngine.DragInputState state);

        void HandleTapInput(Vector2 position);

        void HandleUpdate(float dt);

        Signal<FireballCannonEngine.ShootFireballVO> RequestShootFireball { get; }
    }
}
