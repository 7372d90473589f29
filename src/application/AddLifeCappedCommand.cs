/*
 * Adds one life to the stored inventory, but only while the lives config says lives are not full,
 * so repeated calls never push the count past that limit.
 */
using fenlevio.foundation;

namespace fenlevio.application
{
    public class AddLifeCappedCommand : BaseCommand
    {
        [Inject]
        protected ConfigService _configService;

        [Inject]
        protected UserDataModel _userDataModel;

        public AddLifeCappedCommand()
        {
        }

        public void Execute ()
        {
            LivesConfig livesConfig = _configService.GetConfig<LivesConfig>();
            ILivesModelReadonly livesModel = _userDataModel.GetInventory().GetLivesModel();
            if (!livesConfig.IsFull(livesModel))
            {
                _userDataModel.ModifyInventory(new SetLivesTransaction(livesModel.GetLives() + 1));
            }
        }
    }
}
