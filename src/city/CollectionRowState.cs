/*
 * States of a collection row, in the same member order as CollectablePieceState.
 */
namespace fenlevio.city
{
    public enum CollectionRowState
    {
        Available,
        Collected,
        Claimed
    }
}
