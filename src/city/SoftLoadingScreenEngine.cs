/*
 * Plays the soft loading overlay. On fade-in, a cut-out shader mask closes to scale 0 while a
 * pattern and a preview image animate in. On fade-out, the mask opens to scale 20, everything
 * fades, and a completion callback hides and restores every image. A counter raised on each FadeIn
 * and lowered when a FadeOut completes drives IsShowing. Start must run first, because it creates
 * the material and the shader property id that both fades use.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class SoftLoadingScreenEngine : MonoBehaviour, ISoftLoadingScreenEngine
    {
        public Image cutOutOverlayImage;
        public Image loadingPattern;
        public Image loadingImage;
        public Image loadingLeftTape;
        public Image loadingRightTape;

        private Material _cutOutMaterial;
        private int ID_Scale;

        /// <summary>
        /// Set when FadeIn receives a preview sprite. It chooses the photo drop-in with tapes over
        /// the plain elastic scale-up, and it applies to FadeIn and FadeOut alike.
        /// </summary>
        private bool _isPhotoImageActive;

        private Color _cutOutOverlayColor;

        /// <summary>
        /// Counts FadeIn calls not yet matched by a completed FadeOut. IsShowing is true while it
        /// is above zero.
        /// </summary>
        private int _showingCounter;

        /// <summary>
        /// Clones the overlay material so the _Scale tweens change only this instance and not the
        /// shared asset. It also saves the overlay's starting color for the reset after fade-out,
        /// and every image starts hidden until a FadeIn activates it.
        /// </summary>
        protected void Start()
        {
            _cutOutOverlayColor = cutOutOverlayImage.color;
            _cutOutMaterial = Instantiate (cutOutOverlayImage.material);
            cutOutOverlayImage.material = _cutOutMaterial;
            ID_Scale = Shader.PropertyToID ("_Scale");
            cutOutOverlayImage.gameObject.SetActive (false);
            loadingPattern.gameObject.SetActive (false);
            loadingImage.gameObject.SetActive (false);
            loadingLeftTape.gameObject.SetActive (false);
            loadingRightTape.gameObject.SetActive (false);
        }

        public Sequence FadeIn(Sprite previewImage)
        {
            // A null or destroyed sprite keeps the previous image and the previous photo mode.
            if (previewImage)
            {
                this.loadingImage.sprite = previewImage;
                _isPhotoImageActive = true;
            }
            return FadeIn();
        }

        public Sequence FadeIn()
        {
            _showingCounter++;
            var sequence = GetBaseSequence();

            sequence.InsertCallback(0f, ActivateAnimatedObjects);
            // Tweens the shader's _Scale from its current value to 0 over 0.5 s, using getter and
            // setter lambdas on the cloned material.
            sequence.Insert (0, DOTween.To (() => _cutOutMaterial.GetFloat (ID_Scale), (sc) => _cutOutMaterial.SetFloat (ID_Scale, sc), 0.0f, 0.5f)
                .SetEase (Ease.OutQuad));
            // From() treats the current alpha as the end value and 0 as the start. These fades
            // therefore rely on ResetAnimatedObjects having restored full opacity.
            sequence.Insert (0.2f, loadingPattern.DOFade (0f, 0.35f).From ().SetEase (Ease.InQuad));
            sequence.Insert(0.2f, loadingImage.DOFade(0f, 0.1f).From());

            if (_isPhotoImageActive)
            {
                // From(true) makes 600 an offset, so the image drops from 600 units above its
                // resting place and overshoots. At 0.4 s a -5 degree tilt turns back to the rest
                // rotation, and at 0.45 s the tapes pop in from double size.
                sequence.Insert(0.3f, loadingImage.transform.DOLocalMoveY(600f, 0.2f).From(true).SetEase(Ease.OutBack));
                sequence.Insert(0.4f, loadingImage.transform.DORotate(new Vector3(0, 0, -5), 0.1f).From(true));
                sequence.Insert(0.45f, loadingLeftTape.transform.DOScale(2f, 0.05f).From());
                sequence.Insert(0.45f, loadingRightTape.transform.DOScale(2f, 0.05f).From());
                sequence.Insert(0.45f, loadingLeftTape.DOFade(0f, 0.05f).From());
                sequence.Insert(0.45f, loadingRightTape.DOFade(0f, 0.05f).From());
            }
            else
            {
                sequence.Insert(0.2f, loadingImage.transform.DOScale(0.3f, 0.35f).From().SetEase(Ease.OutElastic));
            }
            return sequence;
        }

        private void ActivateAnimatedObjects()
        {
            cutOutOverlayImage.gameObject.SetActive (true);
            loadingPattern.gameObject.SetActive (true);
            loadingImage.gameObject.SetActive (true);
            if (_isPhotoImageActive)
            {
                loadingLeftTape.gameObject.SetActive(true);
                loadingRightTape.gameObject.SetActive(true);
            }
        }

        public Sequence FadeOut()
        {
            var sequence = GetBaseSequence();
            // Opens the mask to 20 over 0.5 s while the pattern and the image vanish in the first
            // 0.1 s. The overlay itself fades only in the last 0.1 s, from 0.4 s to 0.5 s.
            sequence.Insert (0.0f, DOTween.To (() => _cutOutMaterial.GetFloat (ID_Scale), (sc) => _cutOutMaterial.SetFloat (ID_Scale, sc), 20f, 0.5f)
                .SetEase (Ease.InQuad));
            sequence.Insert (0.4f, cutOutOverlayImage.DOFade (0.0f, 0.1f).SetEase (Ease.Linear));
            sequence.Insert (0.0f, loadingPattern.DOFade (0.0f, 0.1f));
            sequence.Insert (0.0f, loadingImage.transform.DOScale (0f, 0.1f));
            if (_isPhotoImageActive)
            {
                sequence.Insert(0.0f, loadingLeftTape.DOFade(0.0f, 0.1f));
                sequence.Insert(0.0f, loadingRightTape.DOFade(0.0f, 0.1f));
            }
            // Only a completed FadeOut lowers the counter and resets the objects.
            sequence.OnComplete(ResetAnimatedObjects);
            return sequence;
        }

        /// <summary>
        /// Undoes what the fades changed, so the next FadeIn's From tweens again end at full
        /// opacity and unit scale. The overlay gets its saved color back rather than white.
        /// </summary>
        private void ResetAnimatedObjects()
        {
            _showingCounter--;
            cutOutOverlayImage.gameObject.SetActive (false);
            loadingPattern.gameObject.SetActive (false);
            loadingImage.gameObject.SetActive (false);
            loadingLeftTape.gameObject.SetActive (false);
            loadingRightTape.gameObject.SetActive (false);

            loadingPattern.color = Color.white;
            cutOutOverlayImage.color = _cutOutOverlayColor;
            loadingImage.color = Color.white;
            loadingLeftTape.color = Color.white;
            loadingRightTape.color = Color.white;
            loadingImage.transform.localScale = Vector3.one;
        }
        
        private static Sequence GetBaseSequence()
        {
            return TweenFactory.UISequence()
                .SetRecyclable(true)
                .SetAutoKill(true);
        }

        public bool IsShowing()
        {
            return _showingCounter > 0;
        }
    }
}
