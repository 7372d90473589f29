/*
 * Forwards each OnRenderImage call from its camera to the freeze-frame engine, which decides what
 * gets drawn.
 */
using UnityEngine;

namespace fenlevio.city
{
    public class CityFreezeFrameCamera : MonoBehaviour
    {
        public CityFreezeFrameEngine freezeFrameEngine;

        protected void OnRenderImage(RenderTexture src, RenderTexture dest)
        {
            freezeFrameEngine.HandleRenderImage(src, dest);
        }
    }
}
