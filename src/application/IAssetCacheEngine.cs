/*
 * Declares an injectable engine that caches BackgroundSceneRoot objects keyed by a city id and
 * background id pair. TryGet looks up that same pair. A cached background can be prepared for
 * reuse, and the whole cache can be cleared.
 */
using fenlevio.foundation;
using fenlevio.gameplay;

namespace fenlevio.application
{
    public interface IAssetCacheEngine : IBaseEngine, IInjectable
    {
        void Cache(string cityId, string backgroundId, BackgroundSceneRoot sceneRoot);
        BackgroundSceneRoot TryGet(string cityId, string backgroundId);
        void PrepareCachedBackgroundForReuse();
        void Clear();
    }
}
