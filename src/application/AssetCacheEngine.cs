/*
 * Keeps at most one background scene root, keyed by a city id and a background id, so it can be
 * reused rather than rebuilt. Cache records the root. PrepareCachedBackgroundForReuse parks it,
 * inactive, under this object. TryGet hands it back active and unparented only when both ids
 * match.
 */
using UnityEngine;
using fenlevio.foundation;
using fenlevio.gameplay;

namespace fenlevio.application
{
  public class AssetCacheEngine : MonoBehaviour, IAssetCacheEngine, IBaseEngine, IInjectable
  {
    private string _cityId;
    private string _backgroundId;
    private BackgroundSceneRoot _sceneRoot;

    public void Cache(string cityId, string backgroundId, BackgroundSceneRoot sceneRoot)
    {
      _cityId = cityId;
      _backgroundId = backgroundId;
      _sceneRoot = sceneRoot;
    }

    public BackgroundSceneRoot TryGet(string cityId, string backgroundId)
    {
      if (_sceneRoot != null && _cityId == cityId && _backgroundId == backgroundId)
      {
        _sceneRoot.gameObject.SetActive(true);
        _sceneRoot.transform.SetParent(null, false);
        return _sceneRoot;
      }

      return null;
    }

    public void PrepareCachedBackgroundForReuse()
    {
      if (_sceneRoot != null)
      {
        _sceneRoot.ForceUnregister();

        // An active copy stays in the scene while the original is parked below.
        var tempBackground = GameObject.Instantiate(_sceneRoot);
        tempBackground.gameObject.SetActive(true);

        _sceneRoot.transform.SetParent(transform, false);
        _sceneRoot.gameObject.SetActive(false);
      }
    }

    public void Clear()
    {
      if (_sceneRoot != null)
      {
        Destroy(_sceneRoot.gameObject);
      }
      // Unity makes a destroyed root compare equal to null, so TryGet then misses.
      _cityId = null;
      _backgroundId = null;
    }
  }
}
