/*
 * Holds the renderer references for a good-shot popup and the chosen glow variant. The animation
 * partial reads that variant to decide whether to animate the glow and how large.
 */
using TMPro;
using UnityEngine;

namespace fenlevio.gameplay
{
    public partial class GoodShotEffect : MonoBehaviour
    {
        public enum GlowType
        {
            None,
            Small,
            Big
        }

        public RectTransform rectTransform;
        public TextMeshPro mainLabel;
        public SpriteRenderer multiplierSpriteRenderer;
        public SpriteRenderer splashSpriteRenderer;
        public SpriteRenderer glowSpriteRenderer;

        private GlowType _glowType;

        /// <summary>
        /// Set this before building the animation, because the glow tweens depend on the stored
        /// type, which defaults to None. None also hides the glow object.
        /// </summary>
        public void SetGlowVersion(GlowType glowType)
        {
            _glowType = glowType;

            switch (glowType)
            {
                case GlowType.None:
                    glowSpriteRenderer.gameObject.SetActive(false);
                    break;
                case GlowType.Small:
                    glowSpriteRenderer.gameObject.SetActive(true);
                    break;
                case GlowType.Big:
                    glowSpriteRenderer.gameObject.SetActive(true);
                    break;
            }
        }
    }
}
