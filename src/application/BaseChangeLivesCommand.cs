/*
 * Template for commands that change the user's lives: Execute reads the lives model, lets the
 * subclass modify it in ChangeLives, and saves user data only if the lives count differs
 * afterwards.
 */
using System;
using fenlevio.foundation;

namespace fenlevio.application
{
    // Descendants are the only entry point for any operations with Lives.
    public abstract class BaseChangeLivesCommand : BaseCommand
    {
        [Inject]
        public UserDataModel _userDataModel { private get; set; }
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        public void Execute (DateTime now)
        {
            LivesModel livesModel = _userDataModel.inventory.livesModel;
            int oldLives = livesModel.lives;

            ChangeLives(livesModel, now);

            int newLives = livesModel.lives;
            // Only the count is compared, so a change to another field such as nextIncrementTime
            // alone does not trigger a save.
            if (newLives != oldLives)
            {
                _commandFactory.Get<SaveUserDataCommand>().Execute();
            }
        }


        protected abstract void ChangeLives (LivesModel livesModel, DateTime now);
    }
}
