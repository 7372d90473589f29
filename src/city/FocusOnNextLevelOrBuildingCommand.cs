/*
 * After a gameplay result, moves the view to what comes next. On a first win it goes to the next
 * level node when that node is valid and unlocked, and then clears its level lock. Otherwise it
 * goes to the just-played node when that node is one of the city's buildings. Input stays locked
 * for the whole routine, even when nothing qualifies, and each nested focus command takes its own
 * lock as well.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class FocusOnNextLevelOrBuildingCommand : BaseAsyncCommand
    {
        [Inject]
        protected CityModel _cityModel;

        [Inject]
        protected ICityEngine _cityEngine;

        [Inject]
        protected IBlockInputEngine _blockInputEngine;

        public Coroutine ExecuteAsync(GameplayResultsParameters gameplayResultsParameters)
        {
            return StartCoroutine(FocusOnNextNodeRoutine(gameplayResultsParameters));
        }

        IEnumerator FocusOnNextNodeRoutine(GameplayResultsParameters gameplayResultsParameters)
        {
            BlockInputToken blockToken = _blockInputEngine.LockInput("Lock for focus on next");

            // A null result, an invalid tier path or a win that is not the first skips focusing,
            // but the routine still reaches the unlock at the end.
            if (gameplayResultsParameters != null && gameplayResultsParameters.startParameters.tierPath.IsValid() && gameplayResultsParameters.isFirstWin)
            {
                NodePath justPlayedNodePath = gameplayResultsParameters.startParameters.tierPath.nodePath;

                NodePath nextNodePath = _cityModel.GetNextLevelNode(justPlayedNodePath);
                if (nextNodePath.IsValid() && _cityModel.IsLevelUnlocked(nextNodePath))
                {
					yield return _commandFactory.Get<FocusOnLevelNodeCommand>().ExecuteAsync(nextNodePath, 0.7f);
                    // The level lock is cleared only after the camera has arrived; the two boolean
                    // arguments are passed as given.
                    _cityEngine.SetLevelLock(nextNodePath, false, true);
                }
                else if (_cityModel.GetBuildingsPaths().Contains(justPlayedNodePath))
                {
					yield return _commandFactory.Get<FocusOnBuildingNodeCommand>().ExecuteAsync(justPlayedNodePath, 0.7f);
                }
            }

            _blockInputEngine.UnlockInput(blockToken);
        }
    }
}
