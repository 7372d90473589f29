using System.Collections.Generic;

namespace fenlevio.application
{
    /// <summary>
    /// Adds an amount of unclaimed collectables of one rarity and refreshes the days-played count
    /// of every active set.
    /// </summary>
    public class AddUnclaimedCollectableTransaction : BaseProgressTransaction
    {
        private readonly CollectionsRarity _rarity;
        private readonly int _amount;
        private readonly IDateTimeService _dateTimeService;
        
        public AddUnclaimedCollectableTransaction(CollectionsRarity rarity, int amount, IDateTimeService dateTimeService)
        {
            _rarity = rarity;
            _amount = amount;
            _dateTimeService = dateTimeService;
        }
        
        public override void Execute(UserProgress progress)
        {
            var collectionProgress = progress.collectionsProgress;
            
            // Counts are keyed by the rarity's enum name, so renaming an enum member orphans
            // stored counts.
            var key = _rarity.ToString();
            
            if (!collectionProgress.unclaimed.ContainsKey(key))
            {
                collectionProgress.unclaimed.Add(key, 0);
            }
            
            // The amount is added unchecked, so a negative amount lowers the count and can push it
            // below zero.
            collectionProgress.unclaimed[key] += _amount;

            // this needs to count up the progress the time you get the collectable 
            // not the time you actually claim since we can get collectables without a way to assign them directy
            List<string> allActiveSets = collectionProgress.GetActiveSets();
            // One monotonic timestamp is taken before the loop so every active set records the
            // same moment.
            var now = _dateTimeService.Now(DateTimeType.Monotonic);
            foreach (var setId in allActiveSets)
            {
                CollectionSetProgress setProgress = collectionProgress.GetWritableProgressForCollectionSetId(setId);
                setProgress.UpdateDaysPlayed(now);
            }
        }
    }
}
