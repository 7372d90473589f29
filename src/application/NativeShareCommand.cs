/*
 * Shares a texture through the platform share sheet when the character customization sharing flag
 * is on. Input is locked for the whole routine. The texture is written as a JPG into persistent
 * data, and the routine waits for the file to appear before passing its path to NativeShare with a
 * localized message. When the flag is off, the routine ends without doing anything.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public class NativeShareCommand : BaseAsyncCommand
    {
        [Inject]
        protected IBlockInputEngine _blockInputEngine;
        [Inject]
        protected FeatureFlags _featureFlags;

        public Coroutine ExecuteAsync(Texture2D texture)
        {
            return StartCoroutine(Run(texture));
        }

        IEnumerator Run(Texture2D texture)
        {
            if (_featureFlags.characterCustomizationSharing)
            {
                var token = _blockInputEngine.LockInput("native share of screenshot");
                try
                {

                //absolute path to the image file
                string screenShotPath = Application.persistentDataPath + "/screenshotToShare.jpg";

                // Any previous file is deleted first, so the existence poll below cannot be
                // satisfied by a stale screenshot.
                if (SBFileWrapper.Exists(screenShotPath))
                {
                    SBFileWrapper.Delete(screenShotPath);
                }

                // save texture as JPG
                var jpgData = ImageConversion.EncodeToJPG(texture);
                SBFileWrapper.WriteAllBytes(screenShotPath, jpgData);

                float waitingTime = 0;
                // Polls once per frame until the file exists or 4 seconds of frame time have
                // passed, which is about 240 frames at 60 fps. If the file already exists, the
                // loop is skipped and sharing happens in the same frame.
                while (!SBFileWrapper.Exists(screenShotPath) && waitingTime < 4f)
                {
                    waitingTime += Time.deltaTime;
                    yield return null;
                }

                if (waitingTime >= 4f)
                {
                    SBDebug.LogError("Time out while trying to save a screenshot", "screenshotToShare.jpg");
                }
                else
                {
                    string shareMessage = L.Format(LocaKeys.CUSTOMIZATION_customization_default_share_message);
                    NativeShare.Share(shareMessage, screenShotPath, string.Empty, string.Empty);
                }

                }
                finally
                {
                // Runs when the routine completes or an exception leaves the try block, so the
                // input lock is released in both cases.
                _blockInputEngine.UnlockInput(token);
                }
            }
        }
    }
}
