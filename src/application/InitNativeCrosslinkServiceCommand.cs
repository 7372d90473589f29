/*
 * Starts the native crosslink service with a manifest URL, but only when the native crosslinks
 * feature flag is set. The URL comes from the general config. If that value is null or empty, a
 * fallback chosen by platform is used instead.
 */
using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.application
{
  public class InitNativeCrosslinkServiceCommand : BaseCommand
  {
    [Inject] protected INativeCrosslinkService _nativeCrosslinkService;
    [Inject] protected ConfigService _configService;
    [Inject] protected FeatureFlags _featureFlags;

    public InitNativeCrosslinkServiceCommand()
    {
    }

    public void Execute()
    {
      if (_featureFlags.nativeCrosslinks)
      {
        // Get Url from Config
        GeneralConfig generalConfig = _configService.GetConfig<GeneralConfig>();
        string url = generalConfig.nativeCrosslinksManifestUrl;

        // Use Fallback if the config has no valid URL
        if (string.IsNullOrEmpty(url))
        {
          url = GetFallbackUrl();
        }

        _nativeCrosslinkService.Init(url);
      }
    }

    /// <summary>
    /// Android and iPhone player each get their own fallback URL. Any other platform gets an empty
    /// string, which Execute passes to Init unchanged.
    /// </summary>
    private static string GetFallbackUrl()
    {
      RuntimePlatform platform = Application.platform;

      if (platform == RuntimePlatform.Android)
      {
        return "https://cdn.gamestudio.example/cdn-bi2/native_crosslinks/1/nc_android_4b3a1e51614d22933deea576cce8085e.json";
      }
      else if (platform == RuntimePlatform.IPhonePlayer)
      {
        return "https://cdn.gamestudio.example/cdn-bi2/native_crosslinks/1/nc_ios_e17bc698506788af4c9f60b78c3644e2.json";
      }
      else
      {
        return string.Empty;
      }
    }
  }
}
