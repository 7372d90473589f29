/*
 * Declares an injectable engine that locks input for a named cause. LockInput returns a
 * BlockInputToken, and UnlockInput takes that token back. The engine also offers a one-frame lock
 * and a blocked check.
 */
using fenlevio.foundation;

namespace fenlevio
{
    public interface IBlockInputEngine : IBaseEngine, IInjectable
    {
        BlockInputToken LockInput(string cause);
        void UnlockInput(BlockInputToken token);
        void LockInputOneFrame();
        bool IsBlocked();
    }
}
