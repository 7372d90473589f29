/*
 * Scene root for a banner. It writes text onto a coloured image, renders that through a baker
 * camera into a render texture, then slides and fades the banner mesh and its ropes in or out.
 * ShowRoutine sets the text and colours, waits for the bake, then waits for the show sequence.
 * HideRoutine waits for the reverse sequence. OnPostConstruct must run before either routine,
 * because it caches the material instance that both animations fade.
 */
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class BannerRoot : SceneRoot
    {
        public Image bannerRawImage;
        public TextMeshProUGUI bannerText;
        public GameObject baker;
        public Camera bakerCamera;
        public RenderTexture renderTexture;
        public Transform bannersRoot;
        public GameObject banner;
        public MeshRenderer meshRenderer;
        public BannerRopesAnimation bannerRopesAnimation;
        private Material _materialInstance;

        public override void OnPostConstruct()
        {
            // The banner starts hidden, and the show sequence's OnStart activates it.
            banner.SetActive(false);
            _materialInstance = meshRenderer.material;
        }

        public IEnumerator ShowRoutine(string text, Color backgroundColor, Color textColor)
        {
            bannerText.text = text;
            bannerRawImage.color = backgroundColor;
            bannerText.color = textColor;

            yield return BakeTexture();

            yield return CreateShowAnimation().WaitForCompletion();
        }

        public IEnumerator HideRoutine()
        {
            yield return CreateHideAnimation().WaitForCompletion();
        }

        private Sequence CreateShowAnimation()
        {
            return TweenFactory.UISequence()
                    .OnStart(() =>
                    {
                        // The banner starts two units above its resting spot and is fully
                        // transparent. It slides in over 0.6 seconds while the fade to opaque
                        // takes 0.3 seconds.
                        bannersRoot.localPosition = Vector3.up * 2;
                        banner.SetActive(true);
                        _materialInstance.color = new Color(1f, 1f, 1f, 0f);
                    })
                    .Insert(0f, bannersRoot.DOLocalMove(Vector3.zero, 0.6f).SetEase(Ease.OutBack))
                    .Insert(0f, _materialInstance.DOFade(1f, 0.3f).SetEase(Ease.InCubic))
                    .Insert(0f, bannerRopesAnimation.CreateShowAnimation());
        }

        private Sequence CreateHideAnimation()
        {
            return TweenFactory.UISequence()
                    .Insert(0f, bannersRoot.DOLocalMove(Vector3.up * 2, 0.4f).SetEase(Ease.InBack))
                    .Insert(0.1f, _materialInstance.DOFade(0f, 0.3f).SetEase(Ease.InCubic))
                    .Insert(0f, bannerRopesAnimation.CreateHideAnimation())
                    .OnComplete(() =>
                {
                    banner.gameObject.SetActive(false);
                });
        }

        private IEnumerator BakeTexture()
        {
            baker.SetActive(true);

            // Waiting one frame after activating the baker lets its UI update before the camera
            // renders it.
            yield return null;

            var imageSprite = bannerRawImage.sprite;
            // This copies the texture dimension type from the sprite, not its pixel size.
            renderTexture.dimension = imageSprite.texture.dimension;

            bakerCamera.targetTexture = renderTexture;
            // Rendering once writes the baked banner into renderTexture, and then the baker is
            // switched off again.
            bakerCamera.Render();

            baker.SetActive(false);
        }
    }
}
