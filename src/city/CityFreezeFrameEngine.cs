/*
 * Freezes the city view. Freeze renders the pinch-zoom camera once into an offscreen texture,
 * blurs a copy, switches to the freeze-frame camera and sets timeScale to 0. Update moves a blend
 * alpha toward 1 while frozen and toward 0 otherwise, and HandleRenderImage, reached through
 * CityFreezeFrameCamera, picks its output from that alpha. Unfreeze starts a coroutine that waits
 * for the alpha to reach 0 before restoring the live camera and time. A hide counter lets callers
 * lift the freeze temporarily.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CityFreezeFrameEngine : MonoBehaviour, ICityFreezeFrameEngine
    {
        public PinchZoomBehaviour pinchZoomBehaviour;
        public Camera pinchZoomCamera;
        public Camera freezeFrameCamera;
        public Material blurMaterial;
        public Material blendMaterial;

        private RenderTexture _renderTexture;
        private RenderTexture _blurredRenderTexture;

        /// <summary>
        /// Seconds, in unscaled time, for the blend alpha to travel the full range from 0 to 1.
        /// </summary>
        private const float FREEZE_TIME = 0.3f;

        /// <summary>
        /// Screen size last recorded by EnsureSetup; LateUpdate compares the current size against
        /// it to catch resizes.
        /// </summary>
        private float _screenWidthAtCreationTime;
        private float _screenHeightAtCreationTime;

        private Material _blurMaterialInstanceX;
        private Material _blurMaterialInstanceY;
        private Material _blendMaterialInstance;
        private int _blendAlphaPropertyID;
        /// <summary>
        /// Kept within 0 to 1; 0 passes the camera image through and 1 shows only the blurred
        /// snapshot.
        /// </summary>
        private float _blendAlpha;

        private bool _isFrozen;
        private Coroutine _unfreezeRoutine;

        private int _hideCounter;

        private void Awake()
        {
            freezeFrameCamera.enabled = false;
            _blurMaterialInstanceX = Instantiate(blurMaterial);
            _blurMaterialInstanceY = Instantiate(blurMaterial);
            _blendMaterialInstance = Instantiate(blendMaterial);
            _blendAlphaPropertyID = Shader.PropertyToID("_BlendAlpha");
        }

        protected void Update()
        {
            // Unscaled time is used because timeScale is 0 while frozen. At 60 fps, 0.0167 / 0.3 ≈
            // 0.056 per frame, so a full fade takes about 18 frames.
            var delta = Time.unscaledDeltaTime / FREEZE_TIME;

            if (_isFrozen)
            {
                _blendAlpha += delta;
            }
            else
            {
                _blendAlpha -= delta;
            }

            _blendAlpha = Mathf.Clamp01(_blendAlpha);
        }

        private void LateUpdate()
        {
            if (_screenWidthAtCreationTime != Screen.width ||
               _screenHeightAtCreationTime != Screen.height)
            {
                // Both textures are dropped on a size change. While unfrozen they stay null, so
                // HandleRenderImage passes frames through until the next Freeze rebuilds them.
                if (_renderTexture)
                {
                    Destroy(_renderTexture);
                    _renderTexture = null;
                }

                if (_blurredRenderTexture)
                {
                    Destroy(_blurredRenderTexture);
                    _blurredRenderTexture = null;
                }

                if (_isFrozen)
                {
                    EnsureSetup();
                    RenderFreezeFrame();
                }
            }
        }

        public void Freeze()
        {
            if (_isFrozen)
            {
                SBDebug.LogError("CityFreezeFrame engine was already frozen");
            }

            // A pending unfreeze is stopped so that it cannot later re-enable the live camera and
            // reset timeScale during this freeze.
            if (_unfreezeRoutine != null)
            {
                StopCoroutine(_unfreezeRoutine);
                _unfreezeRoutine = null;
            }
            _isFrozen = true;

            // EnsureSetup must come first because RenderFreezeFrame draws into the textures it
            // creates.
            EnsureSetup();
            RenderFreezeFrame();

            pinchZoomCamera.enabled = false;
            freezeFrameCamera.enabled = true;

            Time.timeScale = 0;
            pinchZoomBehaviour.StopDragInertia();
        }

        public void Unfreeze()
        {
            if (!_isFrozen)
            {
                SBDebug.LogError("CityFreezeFrame engine was not frozen");
            }

            // Clearing the flag makes Update start lowering the alpha; the camera swap waits for
            // the coroutine.
            _isFrozen = false;

            if (_unfreezeRoutine == null)
            {
                _unfreezeRoutine = StartCoroutine(UnfreezeRoutine());
            }
            else
            {
                SBDebug.LogError("Unfreeze already in progress");
            }
        }

        public bool IsFrozen()
        {
            return _isFrozen;
        }

        public void HideCompletelyAndSetTimescaleToOne()
        {
            // Example: hide, hide, show leaves the counter at 1 with the freeze image still off.
            // The second show brings it to 0 and restores the image only if the engine is still
            // frozen.
            if (_hideCounter == 0)
            {
                freezeFrameCamera.enabled = false;
                Time.timeScale = 1f;
            }

            _hideCounter++;
        }

        public void TryShowFrozenImageAndSetTimescaleToZero()
        {
            _hideCounter--;

            if (_hideCounter == 0 && _isFrozen)
            {
                freezeFrameCamera.enabled = true;
                Time.timeScale = 0f;
            }

            if (_hideCounter < 0)
            {
                SBDebug.LogWarning("Calls to show frozen cities should never exceed hide calls.");
            }
        }

        private IEnumerator UnfreezeRoutine()
        {
            // Waits until Update has faded the alpha to 0, about FREEZE_TIME after Unfreeze.
            yield return new WaitWhile(() => _blendAlpha > 0f);

            freezeFrameCamera.enabled = false;
            pinchZoomCamera.enabled = true;

            Time.timeScale = 1f;
            _unfreezeRoutine = null;
        }

        private void EnsureSetup()
        {
            float width = Screen.width;
            float height = Screen.height;
            _screenWidthAtCreationTime = width;
            _screenHeightAtCreationTime = height;

            if (!_renderTexture)
            {
                var rWidth = (int)width;
                var rHeight = (int)height;

                var dpi = Screen.dpi;
                // Example: 750x1334 at 326 dpi halves to 375x667, then rounds up to 376x668. With
                // no dpi reported, 1080x1920 exceeds the height limit and becomes 540x960. A dpi
                // between 0 and 200 keeps full size.
                if (dpi > 0)
                {
                    if (dpi >= 200)
                    {
                        // This is an arbitrary threshold, we just had a few devices that were slow
                        // fill rate. From here the logic is the same as before, but we divide by 2 once
                        // voila, the devices that custom dpi has been fixing until now will be getting
                        // their unconventionally high resolutions screens.
                        rWidth /= 2;
                        rHeight /= 2;
                    }
                }
                else if(rHeight > 1140)
                {
                    // This is still a bit shady. We let device pick max resolution of scaling is enabled.
                    // If the device does not supply a dpi, and detects a large enough height, we will
                    // assume it's one of the unconventionally high resolution devices, and rescale.
                    // This is still not completely bullet-proof.
                    rWidth /= 2;
                    rHeight /= 2;
                }

                // make reso dividable by 4 too
                if (rWidth % 4 != 0)
                {
                    rWidth += 4 - rWidth % 4;
                }

                if (rHeight % 4 != 0)
                {
                    rHeight += 4 - rHeight % 4;
                }

                _renderTexture = new RenderTexture(rWidth, rHeight, 0);
            }

            if (!_blurredRenderTexture)
            {
                _blurredRenderTexture = new RenderTexture(_renderTexture.width, _renderTexture.height, 0);
                // Bound only when the blurred texture is created, so a texture rebuilt after a
                // resize is bound again here.
                _blendMaterialInstance.SetTexture("_BlendTex", _blurredRenderTexture);
            }

            // The blur step shrinks as the texture widens, e.g. 1.4 / 376 ≈ 0.0037. It is
            // reapplied on every call because the width can change.
            float sampleAdjustmentForResolution = 1.4f / _renderTexture.width;
            _blurMaterialInstanceX.SetFloat("_BlurDirX", sampleAdjustmentForResolution);
            _blurMaterialInstanceX.SetFloat("_BlurDirY", 0f);
            _blurMaterialInstanceY.SetFloat("_BlurDirX", 0f);
            _blurMaterialInstanceY.SetFloat("_BlurDirY", sampleAdjustmentForResolution);
        }

        private void RenderFreezeFrame()
        {
            pinchZoomCamera.targetTexture = _renderTexture;
            pinchZoomCamera.Render();
            pinchZoomCamera.targetTexture = null;

            var tempTexture = RenderTexture.GetTemporary(_blurredRenderTexture.width, _blurredRenderTexture.height);

            // Horizontal then vertical blur, run twice. The sharp snapshot stays in _renderTexture
            // for the blend, and the pooled temporary texture is released afterwards.
            Graphics.Blit(_renderTexture, tempTexture, _blurMaterialInstanceX);
            Graphics.Blit(tempTexture, _blurredRenderTexture, _blurMaterialInstanceY);

            Graphics.Blit(_blurredRenderTexture, tempTexture, _blurMaterialInstanceX);
            Graphics.Blit(tempTexture, _blurredRenderTexture, _blurMaterialInstanceY);

            RenderTexture.ReleaseTemporary(tempTexture);
        }

        public void HandleRenderImage(RenderTexture src, RenderTexture dest)
        {
            // With no alpha or no textures, the camera's own image is passed through. Below 1, the
            // blend material draws the sharp snapshot with the blurred texture bound as _BlendTex
            // and the current alpha; at 1, only the blurred texture is drawn.
            if (_blendAlpha <= 0 || _renderTexture == null || _blurredRenderTexture == null)
            {
                Graphics.Blit(src, dest);
            }
            else if (_blendAlpha < 1)
            {
                _blendMaterialInstance.SetFloat(_blendAlphaPropertyID, _blendAlpha);
                Graphics.Blit(_renderTexture, dest, _blendMaterialInstance);
            }
            else
            {
                Graphics.Blit(_blurredRenderTexture, dest);
            }
        }
    }
}
