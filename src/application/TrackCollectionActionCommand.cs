using System;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class TrackCollectionActionCommand : BaseCommand
    {
        [Inject] protected UserDataModel    _userDataModel;
        [Inject] protected ITrackingService _trackingService;

        /* Tracking of:
         * 
         * - Collections dialog opened
         * - Collections CollectionSet progress when collection dialog is opened
         * - Number of days active in current collection SET
         * - Finished collection set
         * - Finished collection
         *
         */
        public void Execute(TrackCollectionActionCommand.Action action)
        {
            var userProgress = _userDataModel.GetProgress();
            var collectionProgress = userProgress.GetCollectionsProgress();
            var activeSets = collectionProgress.GetActiveSets();

            //track tracking info for every active set, e.g. when opening the collections dialog.
            foreach(var setId in activeSets)
            {
                Execute(action, setId);
            }
        }
        /// <summary>
        /// Sends one analytics event for a single set, with the action, set id, percentage progress
        /// and days played.
        /// </summary>
        public void Execute(TrackCollectionActionCommand.Action action, string setId) //e.g CollectionFinished, CollectionSetFinished
        {
            var userProgress = _userDataModel.GetProgress();
            var collectionProgress = userProgress.GetCollectionsProgress();

            // setId must belong to a registered set; an unknown id returns null and the calls
            // below would throw.
            var progressForSet = collectionProgress.GetProgressForCollectionSetId(setId);

            //assemble tracking event
            var trackingInfo = new Dictionary<string, object>(StringComparer.Ordinal);

            //Which action? e.g. "collection_open_dialog" etc.
            trackingInfo.Add("coll_action", EnumToTrackingConstant(action));

            //Tracking of:
            //Which collection set? (in case we have multiple sets active)
            trackingInfo.Add("coll_set_id", setId);

            //Collection set progress in %
            int numCollected = progressForSet.CountCollected();
            int numMissing = progressForSet.CountMissing();

            // Integer division rounds down, e.g. 7 of 9 collected gives 700 / 9 = 77. A set with
            // zero collectables would divide by zero.
            int progressInPercent = numCollected * 100 / (numCollected + numMissing); //rounds down
            trackingInfo.Add("coll_progress", progressInPercent);

            trackingInfo.Add("days_played", progressForSet.GetDaysPlayed());

            //send off
            _trackingService.TrackCollection(trackingInfo);
        }

        /// <summary>
        /// Unknown actions log a warning and send an empty action string instead of throwing.
        /// </summary>
        static string EnumToTrackingConstant(TrackCollectionActionCommand.Action action)
        {
            switch(action)
            {
                case Action.OpenCollection:
                    return "open_collections";
                case Action.CollectionFinished:
                    return "collection_finished";
                case Action.CollectionSetFinished:
                    return "collection_set_finished";
                case Action.InitialRewards:
                    return "collection_initial_rewards";
                default:
                    SBDebug.LogWarning("Undefined tracking action for collection: ", action.ToString());
                    return string.Empty;
            }

        }

        public enum Action
        {
            OpenCollection,
            CollectionFinished,
            CollectionSetFinished,
            InitialRewards
        }
    }
}
