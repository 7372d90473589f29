/*
 * Hands the player one boost without limit: it records the boost type in the tutorials model,
 * zeroes the count of shots without boost use, tells the UI to unlock that button, then waits on
 * the tutorial popup for that boost. GetPopupType maps a boost to its popup and is shared with the
 * reminder command.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.gameplay
{
    /// <summary>
    /// A tutorial hands the player one boost without limit for the rest of the level: its button
    /// is unlocked and shows infinity, and a popup explains it.
    /// </summary>
    public class TutorialUnlimitedBoostUnlockCommand : BaseAsyncCommand
    {
        [Inject]
        protected GameplayTutorialsModel _gameplayTutorialsModel;
        [Inject]
        protected GameplayUISignals _gameplayUISignals;

        public Coroutine ExecuteAsync(BoostType boostType)
        {
            return StartCoroutine(Run(boostType));
        }

        private IEnumerator Run(BoostType boostType)
        {
            _gameplayTutorialsModel.unlimitedBoostType = boostType;
            _gameplayTutorialsModel.consecutiveShotsWithoutBoostUsage = 0;
            _gameplayUISignals.toUI.unlockBoostButton.Dispatch(boostType);

            // The returned coroutine ends only after TutorialPopupCommand has waited for a free
            // slot, paused gameplay, and the popup has closed.
            yield return _commandFactory.Get<TutorialPopupCommand>().ExecuteAsync(GetPopupType(boostType));
        }

        public static TutorialPopupType GetPopupType(BoostType boostType)
        {
            switch (boostType)
            {
                case BoostType.RemoveHinge:
                    return TutorialPopupType.RemoveHingeBoostUnlimited;
                case BoostType.Fireball:
                    return TutorialPopupType.FireballBoostUnlimited;
                case BoostType.BombRush:
                    return TutorialPopupType.BombRushBoostUnlimited;
                // Any other boost type gets TutorialPopupType.None.
                default:
                    return TutorialPopupType.None;
            }
        }
    }
}
