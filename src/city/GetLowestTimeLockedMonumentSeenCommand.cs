/*
 * Returns the starting monument of the lowest still-locked segment, or a default NodePath when
 * none is locked; the commands that call this check it with IsValid or by its city.
 */
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class GetLowestTimeLockedMonumentSeenCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected ConfigService _configService;

        public NodePath Execute()
        {
            var result = _commandFactory.Get<GetLowestTimeLockedLevelSegmentSeenCommand>().Execute();

            return result != null ? result.startingMonument : default(NodePath);
        }
    }
}
