/*
 * Shows a celebration overlay that stays hidden until Show is called. Show copies happy-animal
 * sprites from the config onto the banner images, activates the panel and plays an entrance: the
 * dark layer, banner and rays fade in while the animals drop in one after another. A looping
 * sequence of staggered animal jumps is built first, kept paused, and only played from the
 * entrance's final callback.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace fenlevio.application {

    public class TimedEventSurvivalOverviewCelebrationPanelBehaviour : MonoBehaviour {

        public Image darkLayer;
        public Image celebrationBannerRays;
        public CanvasGroup celebrationBanner;
        public List<Image> celebrationBannerHappyAnimals;

        /// <summary>
        /// Starts hidden so the panel only appears once Show activates it.
        /// </summary>
        public void Awake() {
            gameObject.SetActive(false);
        }

        public void Show(TimedEventSurvivalGeneralDescriptionConfig generalDescriptionConfig) {
            for (int i = 0; i < celebrationBannerHappyAnimals.Count; i++) {
                // Images beyond the configured sprite count keep their current sprite, and only a
                // warning is logged.
                if (i < generalDescriptionConfig.happyAnimalSprites.Count) {
                    celebrationBannerHappyAnimals[i].sprite = generalDescriptionConfig.happyAnimalSprites[i];
                    celebrationBannerHappyAnimals[i].SetNativeSize();
                }
                else {
                    SBDebug.LogWarning("General description config for survival events has not enough happy animal sprites setup.");
                }
            }
            gameObject.SetActive(true);
            // Indexes 0 to 4 are read directly, so the list needs at least five images. Each
            // animal's jump starts 0.2s after the previous one, and SetLoops(-1) repeats the whole
            // sequence without end.
            var animalSequence = foundation.TweenFactory.UISequence()
                .SetLoops(-1)
                .Insert(0.2f, CreateJumpingAnimation(celebrationBannerHappyAnimals[0]))
                .Insert(0.4f, CreateJumpingAnimation(celebrationBannerHappyAnimals[1]))
                .Insert(0.6f, CreateJumpingAnimation(celebrationBannerHappyAnimals[2]))
                .Insert(0.8f, CreateJumpingAnimation(celebrationBannerHappyAnimals[3]))
                .Insert(1f, CreateJumpingAnimation(celebrationBannerHappyAnimals[4]))
                .Pause();

            // Each From() tween starts at the given value and moves to the value already set in
            // the scene. So each element fades or slides into its resting state.
            foundation.TweenFactory.UISequence()
                .Insert(0f, darkLayer.DOFade(0f, 0.3f).From())
                .Insert(0f, celebrationBanner.DOFade(0f, 0.1f).From())
                .Insert(0f, celebrationBanner.transform.DOLocalMoveY(-200, 0.3f).From(true).SetEase(Ease.OutBack))
                .Insert(0.2f, celebrationBannerRays.DOFade(0f, 0.1f).From())
                .Insert(0.2f, CreateAnimalsAppearSequence())
                .AppendCallback(() => {
                    animalSequence.Play();
                });
        }

        Tween CreateAnimalsAppearSequence() {
            var sequence = foundation.TweenFactory.UISequence();
            for (int i = 0; i < celebrationBannerHappyAnimals.Count; i++) {
                var image = celebrationBannerHappyAnimals[i];
                // Each image starts 0.1s after the previous one. For example, the third image
                // (i=2) begins at 0.2s inside this sequence, which itself starts at 0.2s in the
                // entrance.
                sequence.Insert(i * 0.1f, image.DOFade(0f, 0.1f).From());
                sequence.Insert(i * 0.1f, image.transform.DOLocalMoveY(400f, 0.3f).From(true).SetEase(Ease.OutBack));
            }

            return sequence;
        }

        /// <summary>
        /// Rises 200 units relative to its position, then falls back over 0.3s. A single jump lasts
        /// 0.6s.
        /// </summary>
        static Tween CreateJumpingAnimation(Image animal) {
            return foundation.TweenFactory.UISequence()
                .Append(animal.transform.DOLocalMoveY(200f, 0.3f).SetRelative().SetEase(Ease.OutQuad))
                .Append(animal.transform.DOLocalMoveY(animal.transform.localPosition.y, 0.3f).SetEase(Ease.InQuad));
        }
    }
}
