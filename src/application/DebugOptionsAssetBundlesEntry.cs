/*
 * One debug row per asset bundle. Setup resolves the bundle's CDN URL, and from then on the row
 * reports that bundle's download state every frame.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using fenlevio.foundation;

namespace fenlevio.application
{
  public class DebugOptionsAssetBundlesEntry : MonoBehaviour
  {
    public Text label;
    public Text status;

    private string _url;

    private CDNService _cdnService;

    private DownloadService _downloadService;

    public void Setup(CDNService cdnService, string assetBundleName)
    {
      _cdnService = cdnService;
      _url = _cdnService.GetURLForAssetBundle(assetBundleName, out uint _);
      label.text = assetBundleName;
    }

    protected void Update()
    {
      // Rows with no URL stay static. Header rows are one case, since they are never passed to
      // Setup.
      if (string.IsNullOrEmpty(_url))
      {
        return;
      }

      if (_downloadService == null)
      {
        // The download service is looked up lazily, on the first update.
        _downloadService = FindObjectOfType<DownloadService>();
      }

      var hasBeenDownloaded = _cdnService.CI_GetDownloadStorage().HasFileDownloaded(_url);
      var isScheduled = _downloadService.IsDownloadScheduled(_url);
      var progress = _downloadService.GetProgressForDownload(_url);
      // The checks run in order: done, then scheduled with no progress, then downloading, and
      // otherwise not queued. Progress 0.05 shows "Downloading: 05%".
      var str = hasBeenDownloaded 
        ? $"Done" 
        : isScheduled && progress <= 0 
          ? $"Scheduled" 
          : isScheduled && progress > 0
            ? $"Downloading: {Mathf.RoundToInt(progress * 100):D2}%" 
            : $"Not in queue";

      status.text = str;
    }
  }
}
