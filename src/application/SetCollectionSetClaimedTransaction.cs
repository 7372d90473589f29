/*
 * Sets a whole collection set to claimed and passes the current monotonic time to UpdateDaysPlayed
 * on that set. AddUnclaimedCollectableTransaction makes the same update on every active set when a
 * collectable arrives. An unknown set id only logs a warning.
 */
namespace fenlevio.application
{
    public class SetCollectionSetClaimedTransaction : BaseProgressTransaction
    {
        private readonly string _setId;
        private readonly IDateTimeService _dateTimeService;
        
        public SetCollectionSetClaimedTransaction(string setId, IDateTimeService dateTimeService)
        {
            _setId = setId;
            _dateTimeService = dateTimeService;
        }

        public override void Execute(UserProgress progress)
        {
            var collectionSetProgress = progress.collectionsProgress.GetWritableProgressForCollectionSetId(_setId);
            
            if (collectionSetProgress != null)
            {
                collectionSetProgress.isClaimed = true;
                collectionSetProgress.UpdateDaysPlayed(_dateTimeService.Now(DateTimeType.Monotonic));
            }
            else
            {
                SBDebug.LogWarning($"Transaction Faield: Tried to claim invalid Set Collection Id: {_setId}");
            }
        }
    }
}
