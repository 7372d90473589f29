/*
 * Keeps the screen's pixel width, height and aspect ratio in static properties, so they can be
 * read without an instance. Awake locks the app to portrait and then reads the size. Each
 * LateUpdate reads the size again and dispatches a signal when it has changed. A static helper
 * sets a canvas scaler from the stored aspect.
 */
using UnityEngine;
using UnityEngine.UI;

using Alsanor.Signals;

namespace fenlevio.application
{
    public class ScreenService : MonoBehaviour, IScreenService, IInjectable
    {
        public const float MIN_SUPPORTED_ASPECT = 0.5625f;

        public Signal ScreenSizeChangedSignal { get; private set; }

        public static int screenWidth { get; private set; }

        public static int screenHeight { get; private set; }

        public static float aspectRatio { get; private set; }

        public static void AdjustCanvasScaler(CanvasScaler canvasScaler)
        {
            // Aspect is width over height, so screens narrower than 9:16 match width (0) and
            // others match height (1); for example, 1080x2400 gives 0.45, so width.
            canvasScaler.matchWidthOrHeight = aspectRatio < MIN_SUPPORTED_ASPECT ? 0 : 1;
            LayoutRebuilder.ForceRebuildLayoutImmediate(canvasScaler.transform as RectTransform);
        }

        private void Awake()
        {
            ForcePortraitOrientation();
            ScreenSizeChangedSignal = new Signal();
            screenWidth = Screen.width;
            screenHeight = Screen.height;
            // The cast makes this float division rather than integer division.
            aspectRatio = (float) screenWidth / screenHeight;
        }

        protected void LateUpdate()
        {
            int currentScreenWidth = Screen.width;
            int currentScreenHeight = Screen.height;

            // Only an actual change in size updates the values and fires the signal, at most once
            // per frame.
            if (screenWidth != currentScreenWidth || screenHeight != currentScreenHeight)
            {
                screenWidth = currentScreenWidth;
                screenHeight = currentScreenHeight;
                aspectRatio = (float) screenWidth / screenHeight;

                if(ScreenSizeChangedSignal != null)
                    ScreenSizeChangedSignal.Dispatch();
            }
        }

        private float DeviceDiagonalSizeInInches()
        {
            // For example, 1080x1920 at 480 dpi is 2.25 by 4 inches, which gives a diagonal of
            // about 4.59.
            float screenWidthInInch = Screen.width / Screen.dpi;
            float screenHeightInInch = Screen.height / Screen.dpi;

            float diagonalSizeInInch = Mathf.Sqrt(screenWidthInInch * screenWidthInInch + screenHeightInInch * screenHeightInInch);

            return diagonalSizeInInch;
        }

        private static void ForcePortraitOrientation()
        {
            Screen.autorotateToLandscapeLeft = false;
            Screen.autorotateToLandscapeRight = false;
            Screen.autorotateToPortraitUpsideDown = false;
            Screen.orientation = ScreenOrientation.Portrait;
        }
    }
}
