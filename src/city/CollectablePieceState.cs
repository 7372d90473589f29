/*
 * States of a collectable piece, with Available as the default at 0.
 */
namespace fenlevio.city
{
    public enum CollectablePieceState
    {
        Available,
        Collected,
        Claimed
    }
}
