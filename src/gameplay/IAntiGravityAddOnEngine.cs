/*
 * Engine for anti-gravity add-ons on bubbles: it creates and destroys them per data object, takes
 * the screen-top transform, runs flash and pop animations as coroutines, and raises a signal when
 * an add-on is destroyed.
 */
using UnityEngine;
using Alsanor.Signals;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IAntiGravityAddOnEngine : IBaseEngine, IInjectable
    {
        void Create(AntiGravityAddOnData shelledBubble);
        void Destroy(AntiGravityAddOnData shelledBubble);
        void RegisterTopOfScreen(Transform screenTop);
        Coroutine StartFlashAnimation(BubbleColor color, Vector2 position);
        Coroutine StartPopAnimation(BubbleColor color, Vector2 position, float delay);
        Signal AntiGravityAddOnDestroyedSignal { get; }
    }
}
