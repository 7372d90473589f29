/*
 * Progress item states for a collection set, with Locked as the default at 0.
 */
namespace fenlevio.city
{
    public enum CollectionSetProgressItemState
    {
        Locked,
        Claimed,
        Available
    }
}
