/*
 * Builds load operations for hat content. Each public method turns its arguments into an asset
 * group and a raw-content path. The shared Load wraps a routine that awaits the raw content
 * service in a ContentLoadOperation, so all three loads handle failures the same way.
 */
using System;
using System.Collections;
using Alsanor.RawContent;

namespace fenlevio.application
{
	/// <summary>
	/// Hat content, delivered as raw content: each hat's description and icon in the "hats"
	/// asset group under "HatIds/&lt;hatId&gt;", the shared window art in "hats_ui".
	/// </summary>
	public class CharacterCustomizationContentLoader : ICharacterCustomizationContentLoader
	{
		private readonly IRawContentService _rawContentService;
		private readonly ICoroutineRunner _coroutineRunner;

		public CharacterCustomizationContentLoader(IRawContentService rawContentService, ICoroutineRunner coroutineRunner)
		{
			_rawContentService = rawContentService;
			_coroutineRunner = coroutineRunner;
		}

		public IAssetLoadOperation<HatDescriptionConfig> LoadHatDescriptionConfig(string hatId)
		{
			// Description and icon share the HatPath layout and differ only in the last path
			// segment.
			return Load<HatDescriptionConfig>(RawContentConstants.HATS, HatPath(hatId, ContentConstants.CHARACTER_CUSTOMIZATION_DESCRIPTION_CONFIG_FILE_NAME));
		}

		public IAssetLoadOperation<HatIconDescriptionConfig> LoadHatIconSprite(string hatId)
		{
			return Load<HatIconDescriptionConfig>(RawContentConstants.HATS, HatPath(hatId, ContentConstants.CHARACTER_CUSTOMIZATION_ICON_FOLDER));
		}

		public IAssetLoadOperation<HatWindowUIDescriptionConfig> LoadHatWindowUIDescriptionConfig()
		{
			return Load<HatWindowUIDescriptionConfig>(RawContentConstants.HATS_UI, ContentConstants.CHARACTER_CUSTOMIZATION_UI_FOLDER);
		}

		private static string HatPath(string hatId, string folder)
		{
			// Example: hatId "h1" gives the hat ids folder + "/h1/" + folder; hatId is not
			// checked, so a null or empty id leaves an empty segment.
			return ContentConstants.CHARACTER_CUSTOMIZATION_HAT_IDS_FOLDER + "/" + hatId + "/" + folder;
		}

		private IAssetLoadOperation<T> Load<T>(string assetGroup, string path) where T : ILoadable, new()
		{
			// The lambda only builds the routine; when it runs is up to ContentLoadOperation.
			return new ContentLoadOperation<T>(_coroutineRunner, onLoaded => LoadRoutine(assetGroup, path, onLoaded));
		}

		private IEnumerator LoadRoutine<T>(string assetGroup, string path, Action<T> onLoaded) where T : ILoadable, new()
		{
			ILoadOperation<T> operation = _rawContentService.LoadAsset<T>(assetGroup, path);
			yield return operation.Await();
			// On error the callback still receives default(T), which is null for reference types,
			// so callers must check the result.
			if (operation.IsError)
			{
				SBDebug.LogError("Hat content failed to load: " + operation.LastError, assetGroup + "/" + path);
				onLoaded(default(T));
				yield break;
			}
			// On success the callback receives the loaded result.
			onLoaded(operation.Result);
		}
	}
}
