/*
 * Completes an offer event after purchase with two progress transactions in order: first it marks
 * the offer as purchased, then it marks the event expired by its id.
 */
using UnityEngine;

using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class CompleteTimedEventOfferCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        public CompleteTimedEventOfferCommand()
        {

        }

        public void Execute(OfferTimedEvent timedEvent)
        {
            _userDataModel.ModifyProgress(new MarkTimedEventOfferAsPurchasedTransaction(timedEvent));
            _userDataModel.ModifyProgress(new MarkTimedEventAsExpiredTransaction(timedEvent.id));
        }
    }
}
