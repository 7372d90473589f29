/*
 * A modal that shows a message after a video ad. It plays the lives-refilled sound at the start of
 * its wait, then dismisses itself.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class VideoAdSuccessfulRoot : AnimatedModalSceneRoot
    {
        public TextMeshProUGUI textLabel;

        [Inject]
        protected CommandFactory _commandFactory;

        public void Configure(string text)
        {
            textLabel.text = text;
        }

        protected override Sequence CreateOpenSequence()
        {
            var baseSequence = base.CreateOpenSequence();
            var waitSequence = TweenFactory.UISequence().InsertCallback(0f, 
                    () => _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.LIVES_REFILLED, true)
                ).InsertCallback(1.5f, Dismiss);

            // Appended, so the sound plays when the base open animation ends, and Dismiss runs 1.5
            // s after that.
            baseSequence.Append(waitSequence);

            return baseSequence;
        }
    }
}
