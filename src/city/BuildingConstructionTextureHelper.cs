/*
 * Renders a sprite as a construction blueprint. It copies the sprite's region into a temporary
 * texture and fits that inside the target size, keeping its aspect ratio. It then draws it twice
 * into a new render texture, first with a crosshatch material and then with an outline material.
 * ApplyToRawImage sizes the output to the raw image's rect and displays it.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace fenlevio.city
{
    public class BuildingConstructionTextureHelper : MonoBehaviour
    {
        public Material crosshatchMaterial;
        public Material outlineMaterial;

        /// <summary>
        /// Holds the latest output; each CreateConstructionTexture call replaces it with a newly
        /// created texture.
        /// </summary>
        private RenderTexture _renderTexture;

        private const float BORDER_WIDTH = 3.2f;
        private const float CROSSHATCH_TEX_SIZE = 32f;

        private void CreateConstructionTexture(Sprite sprite, int width, int height)
        {
            _renderTexture = new RenderTexture(width, height, 0);

            var info = sprite.texture;
            Rect originalRect = sprite.textureRect;

            int originalW = Mathf.RoundToInt(originalRect.width);
            int originalH = Mathf.RoundToInt(originalRect.height);


            // The two extra pixels leave a one-pixel clear margin around the sprite. With clamp
            // wrap set below, samples outside the texture repeat that clear edge instead of sprite
            // pixels.
            RenderTexture rtEroded = RenderTexture.GetTemporary(originalW + 2, originalH + 2);
            // The sprite's rectangle within its atlas texture, in 0–1 coordinates, used as the
            // source rect for DrawTexture.
            Rect originalRectNormalized = new Rect(originalRect.x / (float) info.width, originalRect.y / (float) info.height,
                originalRect.width / (float) info.width, originalRect.height / (float) info.height);


            RenderTexture.active = rtEroded;
            GL.Clear(true, true, Color.clear);
            GL.PushMatrix();
            GL.LoadPixelMatrix(0f, originalW + 2f, originalH + 2f, 0f);
            Graphics.DrawTexture(new Rect(1, 1, originalW, originalH), info, originalRectNormalized, 0, 0, 0, 0);
            GL.PopMatrix();

            rtEroded.wrapMode = TextureWrapMode.Clamp;


            float imageRatio = (float) width / height;

            float originalRatio = (float) originalRect.width / originalRect.height;

            float imgW = width;
            float imgH = height;
            float wRatio = 1;
            float hRatio = 1;

            // Fits the sprite inside the target. Example: a 200×100 target (ratio 2) with a
            // 100×100 sprite (ratio 1) takes the else branch. That gives imgW 100 and wRatio 0.5,
            // and the rect below centers the image at x 50.
            if (imageRatio < originalRatio)
            {
                imgH = Mathf.FloorToInt(width / originalRatio);
                hRatio = imgH / height;
            }
            else
            {
                imgW = Mathf.FloorToInt(height * originalRatio);
                wRatio = imgW / width;
            }

            Material stripes = Instantiate(this.crosshatchMaterial);
            // Scales the pattern so it tiles once per 32 pixels of the fitted image. In the
            // example, 0.5×200/32 and 1×100/32 both give 3.125.
            stripes.SetTextureScale("_AuxTex", new Vector2(wRatio * (width / CROSSHATCH_TEX_SIZE), hRatio * (height / CROSSHATCH_TEX_SIZE)));
            Material border = Instantiate(this.outlineMaterial);
            // The border width is given as a fraction of the fitted size, so 3.2 over a 100-pixel
            // image is 0.032.
            border.SetFloat("_BorderWidthByImageWidth", BORDER_WIDTH / imgW);
            border.SetFloat("_BorderWidthByImageHeight", BORDER_WIDTH / imgH);

            var r = new Rect(0.5f * (width - imgW), 0.5f * (height - imgH), imgW, imgH);

            RenderTexture.active = _renderTexture;
            GL.Clear(true, true, Color.clear);
            GL.PushMatrix();
            GL.LoadPixelMatrix(0f, width, height, 0f);
            // The outline is drawn second, so it lies over the crosshatch.
            Graphics.DrawTexture(r, rtEroded, stripes);
            Graphics.DrawTexture(r, rtEroded, border);
            GL.PopMatrix();

            RenderTexture.ReleaseTemporary(rtEroded);
        }

        public void ApplyToRawImage(RawImage rawImage, Sprite inputSprite)
        {
            var rect = rawImage.rectTransform.rect;
            var width = Mathf.RoundToInt(rect.width);
            var height = Mathf.RoundToInt(rawImage.rectTransform.rect.height);

            CreateConstructionTexture(inputSprite, width, height);

            rawImage.texture = _renderTexture;
            rawImage.color = Color.white;
        }
    }
}
