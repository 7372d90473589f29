/*
 * Enumerates three sizes, S, M and L, with implicit values 0 to 2, so S is the default.
 */
namespace fenlevio.application
{
    public enum CollectablePieceSize
    {
        S,
        M,
        L
    }
}
