/*
 * Adds every unclaimed count to the duplicates tally under the same rarity key, then empties
 * unclaimed. For example, unclaimed {Rare: 2} and duplicates {Rare: 3} become duplicates {Rare:
 * 5}.
 */
namespace fenlevio.application
{
    public class ConvertUnclaimedIntoDuplicatesTransaction : BaseProgressTransaction
    {
        public ConvertUnclaimedIntoDuplicatesTransaction()
        {
        }
        
        public override void Execute(UserProgress progress)
        {
            var unclaimedCollectables = progress.collectionsProgress.unclaimed;
            var duplicates = progress.collectionsProgress.duplicates;
            foreach (var unclaimedCollectable in unclaimedCollectables)
            {
                var key = unclaimedCollectable.Key;
                if (!duplicates.ContainsKey(key))
                {
                    duplicates[key] = 0;
                }
                
                duplicates[key] += unclaimedCollectable.Value;
            }
            
            // Cleared after the loop, since removing entries while enumerating the dictionary
            // would throw.
            unclaimedCollectables.Clear();
        }
    }
}
