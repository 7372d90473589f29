/*
 * Read-only offer progress: the user segment id, whether the user is assigned to a segment, and
 * whether the offer was purchased.
 */
namespace fenlevio.application
{
    public interface ITimedEventOfferProgressReadonly
    {
        string GetUserSegmentId();
        bool IsAssignedToSegment();
        bool HasPurchasedOffer();
    }
}
