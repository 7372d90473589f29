/*
 * Assigns an offer event to a user segment once, based on how far the player has advanced, and
 * stores the choice through a progress transaction. Events that already have a segment are left
 * unchanged.
 */
using UnityEngine;

using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class DetermineTimedEventOfferSegmentCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        public DetermineTimedEventOfferSegmentCommand()
        {

        }

        public void Execute(OfferTimedEvent timedEvent)
        {
            ITimedEventOfferProgressReadonly offerProgress = timedEvent.progress.GetOfferProgress();
            if (!offerProgress.IsAssignedToSegment())
            {
                // Precedence: more than one unlocked city gives segment_2. Otherwise a
                // GetMaxTierPathInCity(1) level above 21 gives segment_1, and anything else keeps
                // segment_0. For example, one city at level 22 gives segment_1.
                string userSegmentId = "segment_0";
                IWorldProgressReadonly worldProgress = _userDataModel.GetProgress().GetWorldProgress();
                int maxManyonUnlocked = _userDataModel.GetProgress().GetMaxTierPathInCity(1).Level;

                if (worldProgress.GetCitiesUnlocked() > 1)
                {
                    userSegmentId = "segment_2";
                }
                else if (maxManyonUnlocked > 21)
                {
                    userSegmentId = "segment_1";
                }

                _userDataModel.ModifyProgress(new AssignToTimedEventOfferSegmentTransaction(timedEvent, userSegmentId));
            }
        }
    }
}
