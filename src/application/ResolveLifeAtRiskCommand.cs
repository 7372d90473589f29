/*
 * Settles a life marked at risk at the end of a round. A loss consumes a life through
 * UseLifeCommand and a win keeps it; either way the at-risk flag is then cleared.
 */
using System;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class ResolveLifeAtRiskCommand : BaseCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected IDateTimeService _dateTimeService;

        /// <summary>
        /// Padding added to the at-risk mark time when the loss happens outside gameplay.
        /// </summary>
        public const int EXPECTED_ROUND_LENGTH_MINUTES = 4;

        public ResolveLifeAtRiskCommand()
        {
        }

        public void Execute (bool didWin, bool isOutsideGameplay)
        {
            ILivesModelReadonly livesModel = _userDataModel.GetInventory().GetLivesModel();
            if (livesModel.IsAtRiskOfLosingLife())
            {
                if (!didWin)
                {
                    if (_userDataModel.GetInventory().GetLivesModel().GetLives() == 0)
                    {
                        // Only logged. UseLifeCommand clamps lives at zero, so the count cannot go
                        // negative.
                        SBDebug.LogError("Attempting to resolve life at risk when out of lives.");
                    }

                    if (isOutsideGameplay)
                    {
                        // The user has left the game and lost a life while losing on timeout with a
                        // timer padding.
                        TimeSpan timerPadding = new TimeSpan(0, ResolveLifeAtRiskCommand.EXPECTED_ROUND_LENGTH_MINUTES, 0);
                        // Example: marked at risk at time T gives a use time of T plus 4 minutes.
                        // UseLifeCommand uses that time to start the refill timer if lives were
                        // full.
                        DateTime backDatedTimeOfMarkingAtRisk = livesModel.GetTimeLifeMarkedAtRisk().Add(timerPadding);
                        _commandFactory.Get<UseLifeCommand>().Execute(backDatedTimeOfMarkingAtRisk);
                    }
                    else
                    {
                        // The user has seen the round success or fail outcome
                        _commandFactory.Get<UseLifeCommand>().Execute(_dateTimeService.Now(DateTimeType.Utc));
                    }
                }

                // Clears the flag after any life is used, so a later call does not take a second
                // life for the same risk.
                _userDataModel.ModifyInventory(new SetLifeAtRiskTransaction(false, _dateTimeService.Now(DateTimeType.Utc)));
            }
        }
    }
}
