/*
 * Builds the CDN setup from the CDNConfig resource, its bundled manifest and a streaming-assets
 * manifest, then hands the configured service to the AssetBundleManager singleton. Setup runs
 * before that handover, so the manager only ever receives an initialized service.
 */
using Alsanor.LitJSON;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
	public class InitCDNCommand : BaseCommand
	{
		[Inject]
		protected ICDNService _cdnService;

		public InitCDNCommand():base()
		{
		}
		
		public void Execute()
		{
			var cdnConfig = Resources.Load<CDNConfig>("CDNConfig");
			var bundledManifest = cdnConfig.bundledCDNManifest;

			var streamingAssetsManifest = new CDNManifest();
			// If the manifest resource is missing or its JSON is malformed, the error is logged
			// and the empty manifest created above is used, so setup still proceeds.
			try
			{
				var streamingAssetsManifestFileContent = Resources.Load<TextAsset>("streamingAssetsManifest").text;
				streamingAssetsManifest = JsonMapper.ToObject<CDNManifest>(streamingAssetsManifestFileContent);
			}
			catch(System.Exception e)
			{ 
				SBDebug.LogError(e, "Error loading streamingAssetsManifest");
			}

			string baseUrl = ContentAssets.GetContentBaseUrl();

			var platformPath = cdnConfig.platformPath;

			_cdnService.Setup(baseUrl, platformPath, bundledManifest, streamingAssetsManifest);
			AssetBundleManager.Instance.SetupCDNService(_cdnService);
		}
	}
}
