/*
 * Keeps a UI Image showing the cached sprite for an image id. Setting ImageId, or any
 * cache-updated signal, looks the sprite up again. Configure must run before any lookup can
 * happen; until then, setting the id only stores it. The listener added in Configure is removed on
 * destroy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
    public class ImageCacheSpriteBehaviour : MonoBehaviour
    {
        public Image image;

        IImageCacheService _imageCacheService;
        string _imageId;

        public string ImageId
        {
            get { return _imageId; }
            set
            {
                _imageId = value;
                UpdateSprite();
            }
        }

        public void Configure(IImageCacheService imageCacheService)
        {
            _imageCacheService = imageCacheService;
            _imageCacheService.CacheUpdatedSignal.AddListener(HandleCacheUpdateSignal);
        }

        void OnDestroy()
        {
            // Guards the case where Configure was never called.
            if (_imageCacheService != null)
            {
                _imageCacheService.CacheUpdatedSignal.RemoveListener(HandleCacheUpdateSignal);
            }
        }

        void HandleCacheUpdateSignal()
        {
            UpdateSprite();
        }

        void UpdateSprite()
        {
            if (_imageCacheService != null && _imageId != null)
            {
                Sprite sprite = _imageCacheService.GetSprite(_imageId);
                // A missing sprite leaves the current image untouched, so a later cache update can
                // fill it in.
                if (sprite != null)
                {
                    image.sprite = sprite;
                }
            }
        }
    }
}
