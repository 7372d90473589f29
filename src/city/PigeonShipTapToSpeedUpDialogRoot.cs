/*
 * Provides a modal overlay dialog with a tap button. On open, the label alpha and background fade
 * together from 0 up to their current values over 0.2 seconds. On close, both fade down to 0 over
 * the same time.
 */
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class PigeonShipTapToSpeedUpDialogRoot : AnimatedModalSceneRoot
    {
        public Button       button;
        public TextMeshProUGUI     label;
        public Image        background;
        
        public override ModalSceneType ModalSceneType => ModalSceneType.ModalOverlay;

        protected override Sequence CreateOpenSequence()
        {
            return TweenFactory.UISequence()
                .Join(DOTween.To(() => label.alpha, a => label.alpha = a, 0, .2f)
                    .From())
                .Join(background.DOFade(0f,.2f).From());
        }

        protected override Sequence CreateCloseSequence()
        {
            return TweenFactory.UISequence()
                .Join(DOTween.To(() => label.alpha, a => label.alpha = a, 0, .2f))
                .Join(background.DOFade(0f,.2f));
        }
    }
}
