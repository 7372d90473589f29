/*
 * Debug modal that lists asset bundles. On start it reads the CDN manifest and, for each package,
 * adds a header row followed by one status row per bundle under the content container.
 */
using UnityEngine;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
  public class DebugOptionsAssetBundlesRoot : ModalSceneRoot
  {
    public Button dismissButton;
    public RectTransform content;

    public DebugOptionsAssetBundlesEntry headerPrefab;
    public DebugOptionsAssetBundlesEntry prefab;

    private CDNService _cdnService;

    protected void Start()
    {
      dismissButton.onClick.AddListener(HandleDismissButtonPressed);

      _cdnService = FindObjectOfType<CDNService>();
      var manifest = _cdnService.CI_GetManifest();
      foreach (var pairs in manifest.packagesListing)
      {
        DebugOptionsAssetBundlesEntry header = Instantiate(headerPrefab);
        // Passing false keeps the row's local layout instead of its world position.
        header.transform.SetParent(content, false);
        header.label.text = pairs.Key;
        for (int i = 0; i < pairs.Value.Count; i++)
        {
          var assetBundleName = pairs.Value[i];
          DebugOptionsAssetBundlesEntry entry = Instantiate(prefab);
          entry.transform.SetParent(content, false);
          entry.Setup(_cdnService, assetBundleName);
        }
      }

      // The templates are hidden only after cloning, so the copies stay active.
      headerPrefab.gameObject.SetActive(false);
      prefab.gameObject.SetActive(false);
    }

    private void HandleDismissButtonPressed()
    {
      Dismiss();
    }
  }
}
