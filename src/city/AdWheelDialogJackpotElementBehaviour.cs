/*
 * Drives one jackpot bar segment: SetFilled shows it full or empty at once, while
 * PlayFillAnimation animates it to full with a particle burst.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class AdWheelDialogJackpotElementBehaviour : MonoBehaviour
    {
        public Image image;
        public ParticleSystem fillParticleSystem;

        public void SetFilled(bool isFilled)
        {
            image.fillAmount = (isFilled ? 1 : 0);
        }

        public void PlayFillAnimation()
        {
            TweenFactory.UISequence()
                .Insert(0.5f, image.DOFillAmount(1, 0.5f).SetEase(Ease.InSine));
            // Stopping before Play makes the effect restart from the beginning.
            fillParticleSystem.Stop();
            fillParticleSystem.Play();
        }
    }
}
