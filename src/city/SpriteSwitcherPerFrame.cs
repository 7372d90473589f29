/*
 * Cycles a SpriteRenderer through the sprite array, advancing one sprite per rendered frame.
 */
using UnityEngine;

namespace fenlevio.city
{
    public class SpriteSwitcherPerFrame : MonoBehaviour
    {
        public SpriteRenderer spriteRenderer;
        public Sprite[] sprites;
        
        private int spriteIndex;
        
        #region Base main thread methods

        protected void Update() {
            spriteRenderer.sprite = sprites[spriteIndex];
            spriteIndex++;
            // With 3 sprites, the index shows 0, 1 and 2, then wraps back to 0.
            if(spriteIndex >= sprites.Length) {
                spriteIndex = 0;
            }
        }
        
        #endregion
    }
}
