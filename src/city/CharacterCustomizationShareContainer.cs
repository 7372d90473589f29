/*
 * Runs the photo-sharing overlay of the customization screen: it slides a share button in or out
 * as the shown item changes, plays a flash-and-photo animation that captures a screenshot from a
 * render texture, and lets the user share that picture or dismiss the overlay. Both animations
 * lock input through an IBlockInputEngine, so SetUpBlockInputEngine must be called before either
 * runs. While the share button container is shown the overlay is registered as back-button
 * handler, and a back press takes the dismiss path.
 */
using System.Collections;
using DG.Tweening;
using fenlevio.foundation;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Coroutines;
using Alsanor.Signals;
using fenlevio.application;

namespace fenlevio.city
{
    public class CharacterCustomizationShareContainer : MonoBehaviour, IBackButtonHandler
    {
        public GameObject photoContainer;

        public Button shareButton;
        public Button dismissShareButton;
        public Button sharePhotoButton;

        public CanvasGroup shareButtonCanvasGroup;

        public Image raysImage;
        public CanvasGroup photoCanvasGroup;
        public RawImage photoImage;
        public GameObject sharePhotoButtonContainer;
        public Image flashImage;
        public Image darkBackground;

        public RenderTexture photoRenderTexture;
        /// <summary>
        /// Null until the first capture, which HandleSharePhotoButtonPressed checks before
        /// dispatching.
        /// </summary>
        private Texture2D _screenshotTexture;

        public Signal<Texture2D> sharePhotoSignal = new Signal<Texture2D>();

        private IBlockInputEngine _blockInputEngine;
        /// <summary>
        /// Killed when a new slide starts, so two slides never fight over position and alpha.
        /// </summary>
        private Sequence _shareButtonSlidingSequence;

        /// <summary>
        /// Every overlay piece starts hidden; ConfigureShareButton and the sharing animation
        /// activate them later.
        /// </summary>
        protected void Awake()
        {
            shareButtonCanvasGroup.gameObject.SetActive(false);

            raysImage.gameObject.SetActive(false);
            photoCanvasGroup.gameObject.SetActive(false);
            sharePhotoButtonContainer.gameObject.SetActive(false);
            flashImage.gameObject.SetActive(false);

            photoContainer.SetActive(false);
        }

        protected void Start()
        {
            dismissShareButton.AddClickListener(HandleDismissButtonPressed);
            sharePhotoButton.AddClickListener(HandleSharePhotoButtonPressed);
        }

        public void SetUpBlockInputEngine(IBlockInputEngine blockInputEngine)
        {
            _blockInputEngine = blockInputEngine;
        }

        public void ConfigureShareButton(CharacterCustomizationItemVO item)
        {
            bool shouldShareButtonBeVisible = item.isUnlocked && item.isEquipped;
            // When the button's active state already matches the wanted visibility nothing
            // happens, so repeated calls for the same item do not restart the slide.
            bool shouldShareButtonBeConfigured = shareButtonCanvasGroup.gameObject.activeInHierarchy != shouldShareButtonBeVisible;
            if (shouldShareButtonBeConfigured)
            {
                if (_shareButtonSlidingSequence != null)
                {
                    _shareButtonSlidingSequence.Kill();
                }

                _shareButtonSlidingSequence = TweenFactory.UISequence().SetAutoKill(true);
                // The button cannot be clicked during the slide; OnComplete turns interactable
                // back on.
                shareButtonCanvasGroup.interactable = false;
                _shareButtonSlidingSequence.OnComplete(() => shareButtonCanvasGroup.interactable = true);
                
                if (shouldShareButtonBeVisible)
                {
                    shareButtonCanvasGroup.gameObject.SetActive(true);
                    
                    // Slide-in: the button is placed at x 400 with alpha 0, then after a 1.5 s
                    // delay moves to x 0 and fades to 1 over 0.15 s.
                    Vector3 buttonInitialState = shareButton.transform.localPosition;
                    buttonInitialState.x = 400;
                    shareButton.transform.localPosition = buttonInitialState;
                    _shareButtonSlidingSequence.Insert(1.5f, shareButton.transform.DOLocalMoveX(0, 0.15f).SetEase(Ease.OutQuad));

                    shareButtonCanvasGroup.alpha = 0;
                    _shareButtonSlidingSequence.Insert(1.5f, shareButtonCanvasGroup.DOFade(1, 0.15f).SetEase(Ease.OutQuad));
                }
                else
                {
                    _shareButtonSlidingSequence.Insert(0, shareButton.transform.DOLocalMoveX(400, 0.15f).SetEase(Ease.InQuad));
                    _shareButtonSlidingSequence.Insert(0, shareButtonCanvasGroup.DOFade(0, 0.15f).SetEase(Ease.InQuad));

                    // At 0.15 s both slide-out tweens are done, so the object is deactivated and
                    // alpha reset to 1.
                    _shareButtonSlidingSequence.InsertCallback(0.15f,
                        () =>
                        {
                            shareButtonCanvasGroup.gameObject.SetActive(false);
                            shareButtonCanvasGroup.alpha = 1;
                        });
                }
            }
        }

        public Coroutine PlaySharingAnimationRoutine()
        {
            return StartCoroutine(SharingAnimationRoutine());
        }

        private IEnumerator SharingAnimationRoutine()
        {
            // Input stays locked until the end of the routine; the token is needed to release this
            // lock.
            var token = _blockInputEngine.LockInput("sharing animation routine");

            yield return new WaitForSecondsRealtime(0.6f);
            
            flashImage.gameObject.SetActive(true);
            flashImage.color = Color.white;
            // From() makes the flash go from alpha 0 up to white in 0.05 s, so the screen is fully
            // white when the capture runs.
            yield return TweenFactory.UISequence().Append(flashImage.DOFade(0, 0.05f).From().SetEase(Ease.InQuad)).WaitForCompletion();
            yield return StartCoroutine(CaptureScreenshotFromRenderTexture());
            
            var sequence = TweenFactory.UISequence().SetAutoKill(true);
            sequence.Insert(0.05f, flashImage.DOFade(0, 0.25f).SetEase(Ease.OutQuad));
            // At 0.15 s the background and the photo with the new screenshot are shown; the From()
            // tweens below bring them from alpha 0, y 500 and zero rotation to their set-up
            // values, ending at 0.65 s.
            sequence.InsertCallback(0.15f, () =>
            {
                darkBackground.gameObject.SetActive(true);
                photoImage.texture = _screenshotTexture;
                photoCanvasGroup.gameObject.SetActive(true);
            });
            
            sequence.Insert(0.15f, darkBackground.DOFade(0, 0.5f).From().SetEase(Ease.OutQuad));
            
            sequence.Insert(0.15f, photoCanvasGroup.DOFade(0, 0.4f).From().SetEase(Ease.InQuad));
            sequence.Insert(0.15f, photoCanvasGroup.transform.DOLocalMoveY(500, 0.5f).From().SetEase(Ease.OutQuad));
            sequence.Insert(0.15f, photoCanvasGroup.transform.DORotate(Vector3.zero, 0.5f).From().SetEase(Ease.OutQuad));
            yield return sequence.WaitForCompletion();
            
            flashImage.gameObject.SetActive(false);
            // Rays appear after the photo lands, growing from scale 0 and fading in from alpha 0.
            raysImage.gameObject.SetActive(true);
            
            sequence = TweenFactory.UISequence().SetAutoKill(true);
            sequence.Insert(0, raysImage.transform.DOScale(0, 0.1f).From());
            sequence.Insert(0, raysImage.DOFade(0, 0.05f).From().SetEase(Ease.OutQuad));
            // At 0.2 s the share button container shows and the overlay registers for Back; the
            // container bounces up from scale 0.2 over 0.5 s, ending the sequence at 0.7 s.
            sequence.InsertCallback(0.2f, () =>
            {
                sharePhotoButtonContainer.SetActive(true);
                BackButtonHandler.PushBackButtonHandler(this);
            });
            
            sequence.Insert(0.2f, sharePhotoButtonContainer.transform.DOScale(0.2f, 0.5f).SetEase(Ease.OutBounce).From());
            yield return sequence.WaitForCompletion();
            
            _blockInputEngine.UnlockInput(token);
        }

        private IEnumerator CaptureScreenshotFromRenderTexture()
        {
            // The photo container is active only for the capture; waiting for end of frame lets
            // the frame with it active finish rendering before pixels are read.
            photoContainer.gameObject.SetActive(true);
            yield return new WaitForEndOfFrame();

            // ReadPixels reads from the active render texture, so it is set here and cleared
            // afterwards.
            RenderTexture.active = photoRenderTexture;
            
            Rect textureScreenshotRect = new Rect(0, 0, photoRenderTexture.width, photoRenderTexture.height);
            // Each capture makes a new Texture2D the size of the render texture and replaces the
            // previous reference.
            _screenshotTexture =
                new Texture2D(Mathf.FloorToInt(textureScreenshotRect.width), Mathf.FloorToInt(textureScreenshotRect.height));
            _screenshotTexture.ReadPixels(textureScreenshotRect, 0, 0);
            // Apply uploads the read pixels so photoImage can show them.
            _screenshotTexture.Apply();

            RenderTexture.active = null;
            photoContainer.gameObject.SetActive(false);
        }
        
        private void HandleSharePhotoButtonPressed()
        {
            if (_screenshotTexture != null)
            {
                sharePhotoSignal.Dispatch(_screenshotTexture);
            }
        }

        /// <summary>
        /// Unregisters this overlay as back-button handler first, then animates it away.
        /// </summary>
        private void HandleDismissButtonPressed()
        {
            BackButtonHandler.PopBackButtonHandler(this);
            StartCoroutine(DismissRoutine());
        }

        private IEnumerator DismissRoutine()
        {
            var token = _blockInputEngine.LockInput("dismiss sharing container routine");
            var sequence = TweenFactory.UISequence().SetAutoKill(true);

            // Scales and colors are saved so OnComplete can restore them; the next sharing
            // animation's From() tweens animate toward whatever values are current.
            var raysScale = raysImage.transform.localScale;
            sequence.Insert(0, raysImage.transform.DOScale(0.2f, 0.08f));
            sequence.Insert(0, raysImage.DOFade(0, 0.08f));
            
            sequence.Insert(0, photoCanvasGroup.transform.DOScale(0.5f, 0.12f));
            sequence.Insert(0, photoCanvasGroup.DOFade(0, 0.12f).SetEase(Ease.OutQuad));
            
            var buttonScale = sharePhotoButtonContainer.transform.localScale;
            sequence.Insert(0, sharePhotoButtonContainer.transform.DOScale(0f, 0.1f));
            
            var backgroundColor = darkBackground.color;
            sequence.Insert(0, darkBackground.DOFade(0, 0.12f).SetEase(Ease.OutQuad));
            
            sequence.OnComplete(() =>
            {
                raysImage.gameObject.SetActive(false);
                raysImage.transform.localScale = raysScale;
                raysImage.color = Color.white;
                
                photoCanvasGroup.gameObject.SetActive(false);
                // Photo scale and alpha go back to one rather than to saved values.
                photoCanvasGroup.transform.localScale = Vector3.one;
                photoCanvasGroup.alpha = 1;

                sharePhotoButtonContainer.gameObject.SetActive(false);
                sharePhotoButtonContainer.transform.localScale = buttonScale;

                darkBackground.gameObject.SetActive(false);
                darkBackground.color = backgroundColor;
            });

            // The longest tween here lasts 0.12 s, so input is locked for about that long.
            yield return sequence.WaitForCompletion();
            _blockInputEngine.UnlockInput(token);
        }

        /// <summary>
        /// Back presses run the same path as the dismiss button.
        /// </summary>
        public void OnBackButton()
        {
            HandleDismissButtonPressed();
        }
    }
}
