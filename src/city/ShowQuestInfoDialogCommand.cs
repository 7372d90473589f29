/*
 * Shows the quest info modal dialog, configured through its Setup call, and waits for it only when
 * the quest feature flag is on; otherwise the coroutine ends at once.
 */
using fenlevio.foundation;

namespace fenlevio.city
{
    using System.Collections;

    public class ShowQuestInfoDialogCommand : AsyncCommand
    {
        [Inject]
        protected FeatureFlags _featureFlags { get; set; }

        protected override IEnumerator Run() {
            if (_featureFlags.quests) {
                yield return _commandFactory.Get<application.ShowModalDialogCommand<QuestInfoDialogRoot>>().ExecuteAsync(
                    root => root.Setup()
                );
            }
        }
    }
}
