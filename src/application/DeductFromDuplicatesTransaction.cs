/*
 * Subtracts a fixed amount from the duplicates count stored under a rarity's name. When that key
 * is missing or its count is already zero, it logs a warning and changes nothing.
 */
namespace fenlevio.application
{
    public class DeductFromDuplicatesTransaction : BaseProgressTransaction
    {
        private readonly CollectionsRarity _rarity;
        private readonly int _amount;
        
        public DeductFromDuplicatesTransaction(CollectionsRarity rarity, int amount)
        {
            _rarity = rarity;
            _amount = amount;
        }
        
        public override void Execute(UserProgress progress)
        {
            var collectionProgress = progress.collectionsProgress;
            
            var key = _rarity.ToString();
            
            if (!collectionProgress.duplicates.ContainsKey(key) || collectionProgress.duplicates[key] == 0)
            {
                SBDebug.LogWarning("Tried to deduct from empty duplicate rarity type");
                return;
            }
            
            // The amount is not compared with the stored count: with 1 stored and an amount of 3,
            // the result is -2.
            collectionProgress.duplicates[key] -= _amount;
        }
    }
}
