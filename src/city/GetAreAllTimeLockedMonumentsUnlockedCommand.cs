/*
 * Reports whether every time-locked monument is unlocked, that is, whether no segment is still
 * locked as of the last server time checked; a null lowest segment gives true.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class GetAreAllTimeLockedMonumentsUnlockedCommand : BaseCommand
    {
        public GetAreAllTimeLockedMonumentsUnlockedCommand()
        {
        }

        public bool Execute()
        {
            TimeLockedLevelsSegment lowestLockedSegment = _commandFactory.Get<GetLowestTimeLockedLevelSegmentSeenCommand>().Execute();
            return lowestLockedSegment == null;
        }
    }
}
