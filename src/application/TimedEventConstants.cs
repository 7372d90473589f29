/*
 * Groups three timed event enums: event type, parallel track and survival stage. Each one reserves
 * Invalid = 0, so an unset value of any of them reads as Invalid.
 */
namespace fenlevio.application
{
    public static class TimedEventConstants
    {
        public enum Type
        {
            Invalid = 0,
            TreasureHunt = 1,
            Offer = 2,
            Survival = 3,
            DoubleAdWheel = 4,
            DoubleLifeRefill = 5,
            Competition = 6
        }

        /// <summary>
        /// ITimedEventsService.GetActiveEvent takes one of these to select a track.
        /// </summary>
        public enum ParallelTimedEventsTrack
        {
            Invalid = 0,
            Gameplay = 1,
            Offer = 2,
            Small = 3
        }

        public enum SurvivalStage
        {
            Invalid = 0,
            Stage1 = 1,
            Stage2 = 2
        }
    }
}
