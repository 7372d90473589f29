using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.city
{
    /// <summary>
    /// After a gameplay result, focuses on the next level node and unlocks it, but only for the
    /// first win of a valid level. Input is locked for the whole coroutine, including the cases
    /// where nothing happens, and released at the end.
    /// </summary>
    public class FocusOnNextLevelCommand : BaseAsyncCommand
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public CityModel _cityModel { private get; set; }

        [Inject]
        public ICityEngine _cityEngine { private get; set; }

        [Inject]
        public FeatureFlags _featureFlags { private get; set; }

        [Inject]
        public IBlockInputEngine _blockInputEngine { private get; set; }

        public Coroutine ExecuteAsync (GameplayResultsParameters gameplayResultsParameters)
        {
            return StartCoroutine(FocusOnNextNodeRoutine(gameplayResultsParameters));
        }

        IEnumerator FocusOnNextNodeRoutine (GameplayResultsParameters gameplayResultsParameters)
        {
            var blockToken = _blockInputEngine.LockInput("Lock for focus on next");

            // A null parameter set, an invalid tier path or a repeat win skips straight to
            // unlocking input.
            if (gameplayResultsParameters != null && gameplayResultsParameters.startParameters.tierPath.IsValid() && gameplayResultsParameters.isFirstWin)
            {
                var justPlayedNodePath = gameplayResultsParameters.startParameters.tierPath.nodePath;
                var nextNodePath = _cityModel.GetNextLevelNode(justPlayedNodePath);

                // If the next path is invalid, both the focus and the unlock are skipped.
                if (nextNodePath.IsValid())
                {
                    yield return _commandFactory.Get<FocusOnLevelNodeCommand>().ExecuteAsync(nextNodePath, duration: 0.7f);
                    // The level lock is cleared only after the 0.7-second focus has completed.
                    _cityEngine.SetLevelLock(nextNodePath, false, true);
                }
            }

            _blockInputEngine.UnlockInput(blockToken);
        }
    }
}
