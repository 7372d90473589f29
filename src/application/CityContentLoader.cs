using fenlevio.city.config;
using fenlevio.foundation;

namespace fenlevio.application
{
	/// <summary>
	/// One city's content: its config (asset "CityConfigs/&lt;cityId&gt;_config" of the city's
	/// package, JSON) and its scenes.
	/// </summary>
	public class CityContentLoader : ICityContentLoader
	{
		private readonly string _cityId;
		private readonly GeneralContentLoader _generalContentLoader;
		private CityConfig _cityConfig;

		public CityContentLoader(string cityId, GeneralContentLoader generalContentLoader)
		{
			_cityId = cityId;
			_generalContentLoader = generalContentLoader;
		}

		public string CityId
		{
			get { return _cityId; }
		}

		/// <summary>
		/// Read once; null when the city's content is not on this device.
		/// </summary>
		public CityConfig GetCityConfig()
		{
			if (_cityConfig == null)
			{
				string assetPath = ContentConstants.CITY_CONFIG_FOLDER + "/" + ContentConstants.GetCityConfigNameForCity(_cityId);
				_cityConfig = ContentAssets.ReadJson<CityConfig>(ContentConstants.GetPackageNameForCity(_cityId), assetPath);
				if (_cityConfig == null)
				{
					SBDebug.LogError("City config not found", assetPath);
				}
			}
			return _cityConfig;
		}

		public IAssetLoadOperation<TSceneRoot> LoadCitySceneOperation<TSceneRoot>(string sceneName) where TSceneRoot : SceneRoot
		{
			return _generalContentLoader.LoadCitySceneOperation<TSceneRoot>(_cityId, sceneName);
		}
	}
}
