/*
 * Takes one life at the given time. If lives were full, it first starts the refill timer from that
 * time.
 */
using System;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class UseLifeCommand : BaseCommand
    {
        [Inject]
        protected ConfigService _configService;

        [Inject]
        protected UserDataModel _userDataModel;

        public UseLifeCommand()
        {
        }

        public void Execute (DateTime now)
        {
            LivesConfig config = _configService.GetConfig<LivesConfig>();
            ILivesModelReadonly livesModel = _userDataModel.GetInventory().GetLivesModel();

            // Checked before the decrement, because once a life is taken lives are no longer full.
            // A new increment time is scheduled only from full; otherwise the running schedule is
            // kept.
            if (config.IsFull(livesModel))
            {
                DateTime nextIncrementTime = _commandFactory.Get<CalculateNextLivesIncrementTime>().Execute(now);
                _userDataModel.ModifyInventory(new SetNextIncrementLivesTimeTransaction(nextIncrementTime));
            }

            int nextLives = Mathf.Max(0, livesModel.GetLives() - 1);
            _userDataModel.ModifyInventory(new SetLivesTransaction(nextLives));
        }
    }
}
