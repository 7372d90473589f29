/*
 * Walks the player through joining a competition tournament. It shows the enter-tournament dialog
 * and stops unless the player confirms with Ok. After confirmation it shows the how-to-compete
 * tutorial, records the commitment in progress, registers the player in the league and opens the
 * tournament view. Each dialog is awaited before the next step runs.
 */
using System.Collections;
using UnityEngine;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class EnterTimedEventCompetitionTournamentDialogCommand : BaseAsyncCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;
         [Inject] protected ILeagueService _leagueService;

        public EnterTimedEventCompetitionTournamentDialogCommand()
        {
        }

        public Coroutine ExecuteAsync(CompetitionTimedEvent timedEvent)
        {
            return StartCoroutine(Run(timedEvent));
        }

        private IEnumerator Run(CompetitionTimedEvent timedEvent)
        {
            ShowModalDialogCommand<TimedEventCompetitionEnterTournamentDialogRoot> dialogCommand =
                _commandFactory.Get<ShowModalDialogCommand<TimedEventCompetitionEnterTournamentDialogRoot>>();

            yield return dialogCommand.ExecuteAsync(root =>
            {
                root.Configure(timedEvent);
            });

            // UserAction is read only after the dialog coroutine completes, so it holds the
            // player's choice.
            if (dialogCommand.UserAction == DefaultModalUserAction.Ok)
            {
                yield return _commandFactory
                    .Get<ShowModalDialogCommand<TimedEventCompetitionHowToPlayDialogRoot>>()
                    .ExecuteAsync(
                        root => { root.Configure(timedEvent, TimedEventCompetitionHowToPlayDialogRoot.Tutorial.HowToCompete); }
                    );

                // The commitment is written to progress before league registration and before the
                // tournament view opens.
                _userDataModel.ModifyProgress(new CommitToEnterTimedEventCompetitionTournamentTransaction(timedEvent));
                _commandFactory.Get<RegisterToCompetitionLeagueCommand>().Execute(timedEvent);

                yield return _commandFactory.Get<ShowTimedEventCompetitionTournamentCommand>().ExecuteAsync(timedEvent);
            }
        }
    }
}
