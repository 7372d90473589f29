/*
 * Extends the modal's opening animation: after the base sequence finishes, it plays the
 * lives-refilled sound and dismisses itself 1.5 seconds later.
 */
using DG.Tweening;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
public class LivesRefilledRoot : AnimatedModalSceneRoot
{
    [Inject]
    protected CommandFactory _commandFactory;

    protected override Sequence CreateOpenSequence()
    {
        Sequence baseSequence = base.CreateOpenSequence();
        Sequence additionalActions = TweenFactory.UISequence()
            .InsertCallback(0, () => 
            {
                _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.LIVES_REFILLED);
            })
            .InsertCallback(1.5f, () =>
            {
                Dismiss();
            });
        // Appending makes both callback times relative to the end of the base open sequence.
        baseSequence.Append(additionalActions);

        return baseSequence;
    }
}
}
