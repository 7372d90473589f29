/*
 * Panel lookup that returns a CollectablePiece by collection set index and collection index.
 */
namespace fenlevio.city
{
    public interface ICollectionSetPanel
    {
        CollectablePiece GetPiece(int collectionSetIndex, int collectionIndex);
    }
}
