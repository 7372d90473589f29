/*
 * Plays an overlay that shows a package of four colored bubbles, then flies each bubble into a
 * target point and enqueues it as an extra shot. Configure must run before the close sequence,
 * because it stores the four colors the close callbacks read and sets each bubble sprite. The open
 * sequence fades and drops the package in, pops the bubbles in one after another, and schedules
 * Dismiss at the one-second mark. The close sequence spreads the bubbles out, sends them one by
 * one to the target, and at each arrival hides the bubble, replays the impact particles, enqueues
 * a shot of that color and plays an impact sound pitched higher per bubble.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay {
    public class GameplayExtraShotsAnimationRoot : AnimatedModalSceneRoot {	
        public Image backgroundImage;
        public Image packageImage;
        public Image outlineImage;
        public Image firstBubbleImage;
        public Image secondBubbleImage;
        public Image thirdBubbleImage;
        public Image fourthBubbleImage;
        /// <summary>
        /// World positions of these four transforms and of the target are read once, when the close
        /// sequence is built, not tracked while it runs.
        /// </summary>
        public Transform firstBubbleFloatingTransform;
        public Transform secondBubbleFloatingTransform;
        public Transform thirdBubbleFloatingTransform;
        public Transform fourthBubbleFloatingTransform;
        public Transform targetBubbleTransform;
        public BubbleColorSpriteCollectionMap bubbleAppearanceConfig;
        public ParticleSystem impactParticleSystem;

        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;

        [Inject]
        protected IAudioEngine _audioEngine;

        /// <summary>
        /// Filled by Configure and read later by the close sequence callbacks; before Configure
        /// runs they hold the enum's default value.
        /// </summary>
        private BubbleColor _firstColor;
        private BubbleColor _secondColor;
        private BubbleColor _thirdColor;
        private BubbleColor _fourthColor;

        /// <summary>
        /// Reads colors at indexes 0 to 3, so the package needs at least four colors; any beyond
        /// the fourth are ignored. Each image gets sprite 0 of its color's collection.
        /// </summary>
        public void Configure(ExtraShotsPackageConfig packageConfig) {
                       
            _firstColor = packageConfig.colors[0];
            _secondColor = packageConfig.colors[1];
            _thirdColor = packageConfig.colors[2];
            _fourthColor = packageConfig.colors[3];

            firstBubbleImage.sprite = bubbleAppearanceConfig.GetCollection(_firstColor).sprites[0];
            secondBubbleImage.sprite = bubbleAppearanceConfig.GetCollection(_secondColor).sprites[0];
            thirdBubbleImage.sprite = bubbleAppearanceConfig.GetCollection(_thirdColor).sprites[0];
            fourthBubbleImage.sprite = bubbleAppearanceConfig.GetCollection(_fourthColor).sprites[0];
            return;
        }

        public override ModalSceneType ModalSceneType {
            get {
                return ModalSceneType.Overlay;
            }
        }    

        /// <summary>
        /// The purchase sound plays when the sequence is built, not when it starts. Each From tween
        /// runs from the given value back to the current one; From(true) makes the move relative,
        /// so the package starts 300 units above its resting Y. The bubbles start 0.05s apart and
        /// each finishes 0.1s later, the last at 0.55s.
        /// </summary>
        protected override Sequence CreateOpenSequence() {

            _audioEngine.PlaySFX(Sounds.UI.PURCHASE_SUCCESFULL, false);

            return TweenFactory.UISequence()
                .SetRecyclable(true)
                .SetAutoKill()
                .Insert(0f, backgroundImage
                    .DOFade(0f, 0.3f)
                    .From()
                )
                .Insert(0.1f, packageImage
                    .DOFade(0f, 0.2f)
                    .From()
                )
                .Insert(0.1f, packageImage.transform
                    .DOLocalMoveY(300f, 0.3f)
                    .From(true)
                    .SetEase(Ease.OutBack)
                )
                .Insert(0.2f, outlineImage
                    .DOFade(0f, 0.3f)
                    .From()
                )
                .Insert(0.3f, firstBubbleImage.transform
                    .DOScale(0f, 0.1f)
                    .From()
                    .SetEase(Ease.OutBack)
                )
                .Insert(0.35f, secondBubbleImage.transform
                    .DOScale(0f, 0.1f)
                    .From()
                    .SetEase(Ease.OutBack)
                )
                .Insert(0.4f, thirdBubbleImage.transform
                    .DOScale(0f, 0.1f)
                    .From()
                    .SetEase(Ease.OutBack)
                )
                .Insert(0.45f, fourthBubbleImage.transform
                    .DOScale(0f, 0.1f)
                    .From()
                    .SetEase(Ease.OutBack)
                )
                .InsertCallback(1f, Dismiss);
        }

        /// <summary>
        /// Bubble i (0 to 3) starts 0.05·i seconds in, moves to its floating point and grows to
        /// 1.5, then flies to the target from 0.3+0.3·i for 0.5s. The first lands at 0.8s and the
        /// fourth at 1.7s, the same times as the impact callbacks. Each bubble's shrink back to 1
        /// starts 0.3s into its flight and ends as it lands. The package and background fade out
        /// from 2.4s to 2.7s.
        /// </summary>
        protected override Sequence CreateCloseSequence() {

            _audioEngine.PlaySFX(Sounds.Gameplay.UI_EXTRA_SHOTS_OPEN_PACKAGE, false);

            return TweenFactory.UISequence()
                .SetRecyclable(true)
                .SetAutoKill()
                .Insert(0f, outlineImage.DOFade(0f, 0.2f))
                .Insert(0f, outlineImage.transform.DOScale(2f, 0.2f))
                .Insert(0f, firstBubbleImage.transform.DOMove(firstBubbleFloatingTransform.position, 0.1f))
                .Insert(0.05f, secondBubbleImage.transform.DOMove(secondBubbleFloatingTransform.position, 0.1f))
                .Insert(0.1f, thirdBubbleImage.transform.DOMove(thirdBubbleFloatingTransform.position, 0.1f))
                .Insert(0.15f, fourthBubbleImage.transform.DOMove(fourthBubbleFloatingTransform.position, 0.1f))
                .Insert(0f, firstBubbleImage.transform.DOScale(1.5f, 0.2f).SetEase(Ease.OutBack))
                .Insert(0.05f, secondBubbleImage.transform.DOScale(1.5f, 0.2f).SetEase(Ease.OutBack))
                .Insert(0.1f, thirdBubbleImage.transform.DOScale(1.5f, 0.2f).SetEase(Ease.OutBack))
                .Insert(0.15f, fourthBubbleImage.transform.DOScale(1.5f, 0.2f).SetEase(Ease.OutBack))
                .Insert(0.3f, firstBubbleImage.transform.DOMove(targetBubbleTransform.position, 0.5f).SetEase(Ease.InBack))
                .Insert(0.6f, secondBubbleImage.transform.DOMove(targetBubbleTransform.position, 0.5f).SetEase(Ease.InBack))
                .Insert(0.9f, thirdBubbleImage.transform.DOMove(targetBubbleTransform.position, 0.5f).SetEase(Ease.InBack))
                .Insert(1.2f, fourthBubbleImage.transform.DOMove(targetBubbleTransform.position, 0.5f).SetEase(Ease.InBack))
                .Insert(0.6f, firstBubbleImage.transform.DOScale(1f, 0.2f))
                .Insert(0.9f, secondBubbleImage.transform.DOScale(1f, 0.2f))
                .Insert(1.2f, thirdBubbleImage.transform.DOScale(1f, 0.2f))
                .Insert(1.5f, fourthBubbleImage.transform.DOScale(1f, 0.2f))
                .InsertCallback(0.8f, () => { ShowBubbleImpactAndEnqueueExtraShot(firstBubbleImage, _firstColor, GetPitchSemitones(0));})
                .InsertCallback(1.1f, () => { ShowBubbleImpactAndEnqueueExtraShot(secondBubbleImage, _secondColor, GetPitchSemitones(1));})
                .InsertCallback(1.4f, () => { ShowBubbleImpactAndEnqueueExtraShot(thirdBubbleImage, _thirdColor, GetPitchSemitones(2));})
                .InsertCallback(1.7f, () => { ShowBubbleImpactAndEnqueueExtraShot(fourthBubbleImage, _fourthColor, GetPitchSemitones(3));})
                .Insert(2.4f, packageImage.DOFade(0f, 0.3f))
                .Insert(2.4f, backgroundImage.DOFade(0f, 0.3f));
        }

        /// <summary>
        /// Setting the color to fully transparent hides the bubble where it landed without moving
        /// or disabling it.
        /// </summary>
        void ShowBubbleImpactAndEnqueueExtraShot(Image bubbleImage, BubbleColor color, int pitchSemitones) {

           bubbleImage.color = new Color(0f, 0f, 0f, 0f);

            // Stopping first makes each Play restart the burst, including child systems, even if
            // the previous impact is still running.
            impactParticleSystem.Stop(true);
            impactParticleSystem.Play(true);

            // One shot is enqueued per call, carrying only the bubble's color.
            _gameplayNoAllocCommands.EnqueueExtraShotCommand.Execute(new CannonBubbleData(){ color = color });

             _audioEngine.PlaySFX(Sounds.Gameplay.UI_EXTRA_SHOTS_IMPACT, false, 0, PitchHelper.GetPitch(pitchSemitones));
        }

        /// <summary>
        /// Gives semitone offsets 2, 4, 6 and 7 for bubbles 0 to 3, so each impact sounds higher
        /// than the last; any other index gets 7, the same as the fourth.
        /// </summary>
        private int GetPitchSemitones(int bubbleIndex) {

            switch(bubbleIndex) {

                case 0:
                return 2;

                case 1:
                return 4;

                case 2:
                return 6;

                case 3:
                return 7;

                default:
                return 7;
            }
        }
    }
}
