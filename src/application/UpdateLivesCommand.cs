/*
 * Grants every life whose scheduled increment time has passed by the given time, stopping once
 * lives are full.
 */
using System;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class UpdateLivesCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected ConfigService _configService;

        public UpdateLivesCommand()
        {
        }

        public void Execute (DateTime now)
        {
            if (_userDataModel.GetInventory() == null)
            {
                return;
            }

            LivesConfig config = _configService.GetConfig<LivesConfig>();
            ILivesModelReadonly livesModel = _userDataModel.GetInventory().GetLivesModel();
            // Each next time is computed from the previous scheduled one, not from now, so missed
            // intervals are all granted in one call. Example, outside any double-refill event,
            // with a 30-minute interval: next at T and now at T+65 min adds lives at T, T+30 and
            // T+60 unless full, leaving T+90.
            while (!config.IsFull(livesModel) && livesModel.GetNextIncrementTime() <= now)
            {
                _commandFactory.Get<AddLifeCappedCommand>().Execute();

                DateTime nextIncrementTime = _commandFactory.Get<CalculateNextLivesIncrementTime>().Execute(livesModel.GetNextIncrementTime());
                _userDataModel.ModifyInventory(new SetNextIncrementLivesTimeTransaction(nextIncrementTime));
            }
        }
    }
}
