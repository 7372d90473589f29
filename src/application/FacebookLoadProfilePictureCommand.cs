/*
 * Downloads one user's 128 by 128 square profile picture through the Graph API and stores it as
 * PNG bytes in the image cache under the GetFBImageId key. ExecuteAsync returns a coroutine that
 * ends once the request's callback has run.
 */
using System.Collections;
using UnityEngine;
using Facebook.Unity;
using fenlevio.foundation;

namespace fenlevio.application {
    public class FacebookLoadProfilePictureCommand : BaseAsyncCommand {
        [Inject]
        protected IFacebookService _facebookService;
        [Inject]
        protected IImageCacheService _imageCacheService;
        /// <summary>
        /// Set before the request and cleared only by the callback; Run polls it every frame.
        /// </summary>
        private bool _isLoadingPicture;
        private string _userId;
        
        public FacebookLoadProfilePictureCommand() {}

        public Coroutine ExecuteAsync(string userId) {
            _userId = userId;
            
            return _coroutineRunner.StartRoutine(Run());
        }
        
        private IEnumerator Run() {
            _isLoadingPicture = true;
            FB.API($"{_userId}/picture?type=square&height=128&width=128", HttpMethod.GET, OnLoadProfilePictureComplete);
            while(_isLoadingPicture) {
                yield return null;
            }
        }

        private void OnLoadProfilePictureComplete(IGraphResult result) {
            // With no texture nothing is cached, but the flag is still cleared so the coroutine
            // ends.
            if (result.Texture != null) {
                string imageId = FacebookController.GetFBImageId(_userId);
                _imageCacheService.AddImageData(imageId, result.Texture.EncodeToPNG());
            }
            _isLoadingPicture = false;
        }
    }
}
