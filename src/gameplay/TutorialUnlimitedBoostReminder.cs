using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    /// <summary>
    /// Reminds the player of the unlimited boost they have not used for a while: the popup about
    /// it is shown again and its button pulses.
    /// </summary>
    public class TutorialUnlimitedBoostReminder : BaseAsyncCommand
    {
        [Inject]
        protected GameplayUISignals _gameplayUISignals;

        public Coroutine ExecuteAsync(BoostType boostType)
        {
            return StartCoroutine(Run(boostType));
        }

        private IEnumerator Run(BoostType boostType)
        {
            _gameplayUISignals.toUI.triggerPulsatingBoostButtons.Dispatch();
            yield return _commandFactory.Get<TutorialPopupCommand>().ExecuteAsync(TutorialUnlimitedBoostUnlockCommand.GetPopupType(boostType));
        }
    }
}
