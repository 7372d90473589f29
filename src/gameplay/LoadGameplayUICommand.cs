/*
 * Loads the scene holding GameplayUIRoot additively and finishes only when that nested
 * asynchronous command completes.
 */
using System.Collections;
using fenlevio.foundation;

namespace fenlevio.gameplay {
    public class LoadGameplayUICommand : AsyncCommand {
        protected override IEnumerator Run() {
            yield return _commandFactory.Get<LoadSceneAdditiveCommand<GameplayUIRoot>>()
                .ExecuteAsync(null);
        }

        public LoadGameplayUICommand() { }
    }
}
