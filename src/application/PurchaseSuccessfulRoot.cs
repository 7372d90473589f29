/*
 * Extends the modal's opening animation with a coin-purchase sound once the base sequence ends,
 * then dismisses the modal 1.5 seconds after that sound.
 */
using DG.Tweening;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class PurchaseSuccessfulRoot : AnimatedModalSceneRoot
    {
        [Inject]
        protected CommandFactory _commandFactory;

        protected override DG.Tweening.Sequence CreateOpenSequence()
        {
            var baseSequence = base.CreateOpenSequence();
            var additionalActions = TweenFactory.UISequence()
                .InsertCallback(0, () =>
                {
                    _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.PURCHASE_COINS);
                })
                .InsertCallback(1.5f, Dismiss);
            // Appended, so 0 and 1.5 count from the end of the base sequence.
            baseSequence.Append(additionalActions);

            return baseSequence;
        }
    }
}
