/*
 * Stores how many levels have been beaten in a treasure hunt or survival timed event. Each event
 * type uses its own update rule, and any other type raises an error.
 */
using UnityEngine;

namespace fenlevio.application
{
    public class MarkTimedEventLevelBeatenTransaction : BaseProgressTransaction
    {
        private readonly TimedEvent _timedEvent;
        private readonly int _level;

        public MarkTimedEventLevelBeatenTransaction(TimedEvent timedEvent, int level)
        {
            _timedEvent = timedEvent;
            _level = level;
        }

        public override void Execute(UserProgress progress)
        {
            var entry = progress.timedEventsProgress.GetWritableEntryForEventWithUUID(_timedEvent.id);

            // Treasure hunt only ever raises the count. With 5 stored, level 3 leaves it at 5 and
            // level 7 sets it to 7.
            if (_timedEvent.Type == TimedEventConstants.Type.TreasureHunt)
            {
                var numLevelsBeaten = _level;
                if (entry.treasureHuntProgress.numLevelsBeaten < numLevelsBeaten)
                {
                    entry.treasureHuntProgress.numLevelsBeaten = numLevelsBeaten;
                }
            }
            else if (_timedEvent.Type == TimedEventConstants.Type.Survival)
            {
                // Survival overwrites the count with the given level, so the count can also go
                // down, e.g. from 5 to 2.
                var numLevelsBeaten = _level;
                entry.survivalProgress.numLevelsBeaten = numLevelsBeaten;
            }
            else
            {
                // This is thrown after the entry lookup, so every event type other than these two
                // fails here.
                throw new UnityException("Unsupported timed event type: " + _timedEvent.Type);
            }
        }
    }
}
