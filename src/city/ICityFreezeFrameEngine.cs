/*
 * Freeze-frame engine with freeze and unfreeze calls, an IsFrozen query, and hide and show calls
 * named for setting the timescale.
 */
using fenlevio.foundation;

namespace fenlevio.city
{
    public interface ICityFreezeFrameEngine : IBaseEngine, IInjectable
    {
        void Freeze();
        void Unfreeze();
        bool IsFrozen();
        void HideCompletelyAndSetTimescaleToOne();
        void TryShowFrozenImageAndSetTimescaleToZero();
    }
}
