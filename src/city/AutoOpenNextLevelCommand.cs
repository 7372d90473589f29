/*
 * After a level finishes, opens the level-selected flow for the next node. It does so only on a
 * first win, and only when that next node is valid and lies in city 1, branch 1, at a level no
 * higher than MAX_FORWARD_TO_LEVEL.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class AutoOpenNextLevelCommand : BaseAsyncCommand
    {
        public static int MAX_FORWARD_TO_LEVEL = 9;

        [Inject] protected CityModel _cityModel;

        public Coroutine ExecuteAsync(GameplayResultsParameters results)
        {
            return StartCoroutine(AutoOpenNextLevel(results));
        }

        IEnumerator AutoOpenNextLevel(GameplayResultsParameters results)
        {
            // Null results end the coroutine at once without opening anything.
            if (results != null)
            {
                var nextPath = _cityModel.GetNextLevelNode(results.startParameters.tierPath.nodePath);
                if (results.isFirstWin && nextPath.IsValid() && ShouldAutoOpen(nextPath))
                {
                    yield return _commandFactory
                        .Get<HandleLevelSelectedCommand>()
                        .ExecuteAsync(nextPath, new StartLevelDialogHighlightData());
                }
            }
        }

        private static bool ShouldAutoOpen(NodePath nextNodePath)
        {
            // Example with MAX_FORWARD_TO_LEVEL at 9: a next node at city 1, branch 1, level 9 is
            // opened. Level 10, or any node on branch 2, is not.
            return nextNodePath.city == 1 && nextNodePath.branch == 1 && nextNodePath.level <= MAX_FORWARD_TO_LEVEL;
        }
    }
}
