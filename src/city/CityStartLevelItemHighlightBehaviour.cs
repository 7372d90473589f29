/*
 * Plays an endless highlight on the item it is attached to. Each cycle waits a second, fires the
 * flash particles, scales the transform up to 2 and back down in 0.2 s each on unscaled time, and
 * then waits another second.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace fenlevio.city
{
    public class CityStartLevelItemHighlightBehaviour : MonoBehaviour
    {
        public ParticleSystem flashParticleSystem;

        /// <summary>
        /// Each call starts a separate loop; the loops run until the object is disabled or
        /// destroyed.
        /// </summary>
        public void PlayHighlightAnimation()
        {
            StartCoroutine(HighlightRoutine());
        }

        private IEnumerator HighlightRoutine()
        {
            while (true)
            {
                yield return new WaitForSeconds(1);

                flashParticleSystem.Play();

                yield return transform.DOScale(2, 0.2f)
                                      .SetEase(Ease.InOutSine)
                                      .SetUpdate(true)
                                      .WaitForCompletion();

                yield return transform.DOScale(1, 0.2f)
                                      .SetEase(Ease.InOutSine)
                                      .SetUpdate(true)
                                      .WaitForCompletion();

                yield return new WaitForSeconds(1);
            }
        }
    }
}
