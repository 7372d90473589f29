/*
 * Pairs a collectable slot path with the rarity of the conversion result.
 */
namespace fenlevio.application
{
    public struct ConvertUnclaimedResult
    {
        public CollectableSlotPath slotPath;
        public CollectionsRarity rarity;
    }
}
