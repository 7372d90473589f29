/*
 * Stores a mission bucket history under its path string, in either the repeatable or the
 * non-repeatable dictionary.
 */
namespace fenlevio.application
{
    public class SetMissionHistoryTransaction : BaseInventoryTransaction
    {
        private readonly MissionBucketPath _path;
        private readonly MissionBucketHistory _history;
        private readonly bool _isRepeatable;

        public SetMissionHistoryTransaction(MissionBucketPath path, MissionBucketHistory history, bool isRepeatable)
        {
            _path = path;
            _history = history;
            _isRepeatable = isRepeatable;
        }

        public override void Execute(UserInventory inventory)
        {
            string path = _path.ToString();

            var dict = _isRepeatable ? inventory.missionsInventory.repeatable : inventory.missionsInventory.nonRepeatable;
            // The indexer adds a new key or replaces an existing history, so writing the same path
            // twice keeps only the later one.
            dict[path] = _history;
        }
    }
}
