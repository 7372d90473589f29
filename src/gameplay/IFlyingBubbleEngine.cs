/*
 * Flying bubble lifecycle per data object: create, start flying and destroy.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    public interface IFlyingBubbleEngine : IBaseEngine, IInjectable
    {
        void Create(FlyingBubbleData data);
        void StartFlying(FlyingBubbleData data);
        void Destroy(FlyingBubbleData data);
    }
}
