/*
 * Lets the Helpshift service handle the quit before Application.Quit ends the application.
 */
using fenlevio.foundation;
using UnityEngine;

namespace fenlevio.city {
    public class QuitGameCommand : BaseCommand {

        [Inject]
        protected IHelpshiftService _helpshiftService;

        public QuitGameCommand() {
        }

        public void Execute() {
            _helpshiftService.HandleApplicationQuitCommand();
            Application.Quit();
        }
    }
}
