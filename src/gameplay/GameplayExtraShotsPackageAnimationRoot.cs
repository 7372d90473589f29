/*
 * Plays a modal overlay in which an extra-shots package box drops in, flashes, opens and releases
 * four colored bubbles that fly to a target and each enqueue an extra cannon shot. Configure must
 * run first: it stores the four package colors, sets the bubble sprites and prepares the amount
 * label. The open sequence stages the box arrival, the count drop and the opening frames, then
 * calls Dismiss itself. The close sequence moves the bubbles out one after another. Each arrival
 * triggers ShowBubbleImpactAndEnqueueExtraShot, which feeds the shot into gameplay and plays a
 * stepped pitch.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.application;
using fenlevio.foundation;
using fenlevio.gameplay.config;

namespace fenlevio.gameplay
{
    public class GameplayExtraShotsPackageAnimationRoot : AnimatedModalSceneRoot
    {
        public Image backgroundImage;
        public Image packageImage;
        public TMPro.TextMeshProUGUI amountLabel;
        public Material colorSpriteMaterial;

        [Header("Boxes")]
        public Image boxFront;
        public Image boxBack;

        [Header("BoxSprites")]
        public Sprite[] boxFrontTextures;
        public Sprite[] boxBackTextures;

        [Header("Bubbles")]
        public CanvasGroup bubbles;
        public Image outlineImage;
        public Image firstBubbleImage;
        public Image secondBubbleImage;
        public Image thirdBubbleImage;
        public Image fourthBubbleImage;
        public Transform firstBubbleFloatingTransform;
        public Transform secondBubbleFloatingTransform;
        public Transform thirdBubbleFloatingTransform;
        public Transform fourthBubbleFloatingTransform;
        public Transform targetBubbleTransform;
        public BubbleColorSpriteCollectionMap bubbleAppearanceConfig;

        [Header("FX")]
        public ParticleSystem impactParticleSystem;

        [Inject]
        protected GameplayNoAllocCommands _gameplayNoAllocCommands;
        [Inject]
        protected IAudioEngine _audioEngine;

        public GameplayExtraShotsPackageAnimationRoot()
        {
        }

        /// <summary>
        /// Set by Configure and read later by the close-sequence callbacks, so each bubble enqueues
        /// a shot in the color it was shown with.
        /// </summary>
        private BubbleColor _firstColor;
        private BubbleColor _secondColor;
        private BubbleColor _thirdColor;
        private BubbleColor _fourthColor;

        /// <summary>
        /// One more than the inventory's package count at Configure time; the open sequence later
        /// shows this minus one.
        /// </summary>
        private int _packageAmount;

        /// <summary>
        /// Needs packageConfig.colors to hold at least four entries and each color's sprite
        /// collection to have a first sprite, or indexing throws.
        /// </summary>
        public void Configure(ExtraShotsPackageConfig packageConfig, IExtraShotsInventoryReadonly extraShotsInventory)
        {
            _firstColor = packageConfig.colors[0];
            _secondColor = packageConfig.colors[1];
            _thirdColor = packageConfig.colors[2];
            _fourthColor = packageConfig.colors[3];

            firstBubbleImage.sprite = bubbleAppearanceConfig.GetCollection(_firstColor).sprites[0];
            secondBubbleImage.sprite = bubbleAppearanceConfig.GetCollection(_secondColor).sprites[0];
            thirdBubbleImage.sprite = bubbleAppearanceConfig.GetCollection(_thirdColor).sprites[0];
            fourthBubbleImage.sprite = bubbleAppearanceConfig.GetCollection(_fourthColor).sprites[0];

            // For example, with 2 packages in the inventory the label first shows 3 and drops to 2
            // at 0.7s of the open sequence.
            _packageAmount = extraShotsInventory.GetExtraShotsPackages() + 1;
            amountLabel.text = L.Format(LocaKeys.GENERAL_x_label, L.FormatNumber(_packageAmount));
        }

        public override ModalSceneType ModalSceneType
        {
            get
            {
                return ModalSceneType.Overlay;
            }
        }

        protected override Sequence CreateOpenSequence()
        {
            // Hidden until 0.75s, when the box opening frames begin; the alpha is also zeroed at
            // time 0 so the later fade-in starts from transparent.
            bubbles.gameObject.SetActive(false);
            // A per-run copy, so animating its _Amount property does not change the shared
            // colorSpriteMaterial asset.
            Material newColorSpriteMaterial = new Material(colorSpriteMaterial);
            // Captured before the swap so the 1s callback can put the box's original material
            // back.
            Material oldColorSpriteMaterial = boxFront.material;

            int amountPropertyId = Shader.PropertyToID("_Amount");

            // Played when the sequence is built, not at a time offset inside it.
            _audioEngine.PlaySFX(Sounds.UI.PURCHASE_SUCCESFULL, false, 0, 1f, 1f, false);

            // From() tweens animate from the given value to the current one, and From(true) makes
            // the move relative, so each element slides in from 300 units above its resting local
            // Y.
            return TweenFactory.UISequence()
                .SetRecyclable(true)
                .SetAutoKill()
                .Insert(0.0f, bubbles.DOFade(0f, 0f))
                .Insert(0.0f, backgroundImage.DOFade(0f, 0.3f).From())
                .Insert(0.1f, packageImage.DOFade(0f, 0.2f).From())
                .Insert(0.1f, packageImage.transform.DOLocalMoveY(300f, 0.3f).From(true).SetEase(Ease.OutBack))
                .Insert(0.2f, boxBack.DOFade(0f, 0.2f).From())
                .Insert(0.2f, boxBack.transform.DOLocalMoveY(300f, 0.3f).From(true).SetEase(Ease.OutBack))
                .Insert(0.2f, boxFront.DOFade(0f, 0.2f).From())
                .Insert(0.2f, boxFront.transform.DOLocalMoveY(300f, 0.3f).From(true).SetEase(Ease.OutBack))
                .Insert(0.3f, amountLabel.DOFade(0f, 0.2f).From())
                .Insert(0.3f, amountLabel.transform.DOLocalMoveY(300f, 0.3f).From(true).SetEase(Ease.OutBack))
                .Insert(0.6f, amountLabel.transform.DOScale(1.5f, 0.1f).SetEase(Ease.OutQuad))
                .Insert(0.7f, amountLabel.transform.DOScale(1f, 0.15f).SetEase(Ease.OutBack))
                .InsertCallback(0.7f, () =>
                {
                    // Fires at the peak of the label's scale bounce (1.5x from 0.6s to 0.7s), so
                    // the count changes while the label is enlarged.
                    amountLabel.text = L.Format(LocaKeys.GENERAL_x_label, L.FormatNumber(_packageAmount - 1));
                })
                .InsertCallback(0.6f, () =>
                {
                    //Replace sprite material of package in order to apply the color
                    boxFront.material = newColorSpriteMaterial;
                    // From 0.6s both box halves share the copied material, whose _Amount rises to
                    // 1 over 0.15s and falls back to 0 from 0.75s to 1.0s.
                    boxBack.material = newColorSpriteMaterial;
                })
                .Insert(0.6f, DOTween.To(() => newColorSpriteMaterial.GetFloat(amountPropertyId),
                    (float a) => newColorSpriteMaterial.SetFloat(amountPropertyId, a), 1, 0.15f))
                .Insert(0.6f, boxFront.transform.DOScale(1.1f, 0.15f))
                .Insert(0.6f, boxBack.transform.DOScale(1.1f, 0.15f))
                .Insert(0.75f, DOTween.To(() => newColorSpriteMaterial.GetFloat(amountPropertyId),
                    (float a) => newColorSpriteMaterial.SetFloat(amountPropertyId, a), 0, 0.25f))
                .Insert(0.75f, boxFront.transform.DOScale(1f, 0.25f))
                .Insert(0.75f, boxBack.transform.DOScale(1f, 0.25f))
                //Show box open sprites
                .InsertCallback(0.75f, () =>
                {
                    // Frames 1 to 4 of both sprite arrays are shown at 0.75, 0.825, 0.9 and 1.0s,
                    // so each array needs at least five entries.
                    boxBack.sprite = boxBackTextures[1];
                    boxFront.sprite = boxFrontTextures[1];
                })
                .InsertCallback(0.75f, () =>
                {
                    bubbles.gameObject.SetActive(true);
                })
                .Insert(0.85f, bubbles.DOFade(1f, 0.2f))
                .InsertCallback(0.825f, () =>
                {
                    boxBack.sprite = boxBackTextures[2];
                    boxFront.sprite = boxFrontTextures[2];
                })
                .InsertCallback(0.9f, () =>
                {
                    boxBack.sprite = boxBackTextures[3];
                    boxFront.sprite = boxFrontTextures[3];
                })
                .InsertCallback(1f, () =>
                {
                    boxBack.sprite = boxBackTextures[4];
                    boxFront.sprite = boxFrontTextures[4];

                    // By 1.0s the _Amount tween back to 0 has ended, so the original material
                    // returns after the flash.
                    boxBack.material = oldColorSpriteMaterial;
                    boxFront.material = oldColorSpriteMaterial;
                })
                .InsertCallback(1.2f, Dismiss);
        }

        protected override Sequence CreateCloseSequence()
        {
            // Like the open sound, this plays when the close sequence is created.
            _audioEngine.PlaySFX(Sounds.Gameplay.UI_EXTRA_SHOTS_OPEN_PACKAGE, false, 0, 1f, 1f, false);

            // Box, outline and label fade within 0.3s while the bubbles first spread to their
            // floating points, staggered by 0.05s.
            return TweenFactory.UISequence()
                .SetRecyclable(true)
                .SetAutoKill()
                .Insert(0f, boxBack.DOFade(0f, 0.1f))
                .Insert(0f, boxBack.transform.DOLocalMoveY(-50f, 0.2f).From(true).SetEase(Ease.InQuart))
                .Insert(0f, boxFront.DOFade(0f, 0.2f))
                .Insert(0f, boxFront.transform.DOLocalMoveY(-50f, 0.2f).From(true).SetEase(Ease.InQuart))
                .Insert(0f, outlineImage.DOFade(0f, 0.2f))
                .Insert(0f, outlineImage.transform.DOScale(2f, 0.2f))
                .Insert(0f, amountLabel.DOFade(0f, 0.3f))

                .Insert(0f, firstBubbleImage.transform.DOMove(firstBubbleFloatingTransform.position, 0.1f))
                .Insert(0.050f, secondBubbleImage.transform.DOMove(secondBubbleFloatingTransform.position, 0.1f))
                .Insert(0.1f, thirdBubbleImage.transform.DOMove(thirdBubbleFloatingTransform.position, 0.1f))
                .Insert(0.150f, fourthBubbleImage.transform.DOMove(fourthBubbleFloatingTransform.position, 0.1f))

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
                .InsertCallback(0.8f, () =>
                {
                    ShowBubbleImpactAndEnqueueExtraShot(firstBubbleImage, _firstColor, GetPitchSemitones(0));
                })
                .InsertCallback(1.1f, () =>
                {
                    ShowBubbleImpactAndEnqueueExtraShot(secondBubbleImage, _secondColor, GetPitchSemitones(1));
                })
                .InsertCallback(1.4f, () =>
                {
                    ShowBubbleImpactAndEnqueueExtraShot(thirdBubbleImage, _thirdColor, GetPitchSemitones(2));
                })
                .InsertCallback(1.7f, () =>
                {
                    ShowBubbleImpactAndEnqueueExtraShot(fourthBubbleImage, _fourthColor, GetPitchSemitones(3));
                })

                .Insert(2.4f, packageImage.DOFade(0f, 0.3f))
                .Insert(2.4f, backgroundImage.DOFade(0f, 0.3f));
        }

        /// <summary>
        /// Called once per bubble on arrival, so a full close sequence enqueues four shots in the
        /// Configure colors.
        /// </summary>
        void ShowBubbleImpactAndEnqueueExtraShot(Image bubbleImage, BubbleColor color, int pitchSemitones)
        {
            // Making the image fully transparent leaves it in place but hides it, as if absorbed
            // by the target.
            bubbleImage.color = new Color(0f, 0f, 0f, 0f);

            // Stop then Play, both including child systems, restarts the impact effect even if the
            // previous bubble's burst is still playing.
            impactParticleSystem.Stop(true);
            impactParticleSystem.Play(true);

            // A new CannonBubbleData carries only the color; the enqueue command on the injected
            // gameplay commands receives it.
            _gameplayNoAllocCommands.EnqueueExtraShotCommand.Execute(new CannonBubbleData()
            {
                color = color
            });
            
            // The semitone value goes through PitchHelper.GetPitch, so successive impacts sound at
            // stepped pitches.
            _audioEngine.PlaySFX(Sounds.Gameplay.UI_EXTRA_SHOTS_IMPACT, false, 0, PitchHelper.GetPitch(pitchSemitones), 1f, false);
        }

        /// <summary>
        /// Maps bubble order 0 to 3 to semitones 2, 4, 6 and 7; any other index also gets 7.
        /// </summary>
        int GetPitchSemitones(int bubbleIndex)
        {
            switch (bubbleIndex)
            {
                case 0:
                    return 2;
                case 1:
                    return 4;
                case 2:
                    return 6;
                case 3:
                    return 7;
            }

            return 7;
        }
    }
}
