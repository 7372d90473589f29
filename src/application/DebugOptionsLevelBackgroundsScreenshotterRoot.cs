using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using fenlevio.foundation;
using fenlevio.gameplay;

namespace fenlevio.application
{
	/// <summary>
	/// Debug screen: shows every gameplay background of the current city in turn, one frame
	/// each with a screenshot of the main camera saved, then closes.
	/// </summary>
	public class DebugOptionsLevelBackgroundsScreenshotterRoot : ModalSceneRoot
	{
		public Text progressLabel;

		[Inject]
		protected ContentService _contentService;

		protected void Start()
		{
			StartCoroutine(ScreenshotRoutine());
		}

		private IEnumerator ScreenshotRoutine()
		{
			ICityContentListing city = _contentService.GetCurrentCityContent();
			if (city != null)
			{
				string cityId = city.GetWorldCityConfig().cityId;
				foreach (string backgroundId in city.GetGameplayBackgrounds())
				{
					progressLabel.text = backgroundId;
					IAssetLoadOperation<BackgroundSceneRoot> operation = _contentService.GetGeneralContentLoader().LoadCitySceneOperation<BackgroundSceneRoot>(cityId, backgroundId);
					yield return operation.Await();
					BackgroundSceneRoot background = operation.GetResult();
					yield return new WaitForEndOfFrame();
					SaveScreenshot(cityId + "_" + backgroundId + ".png");
					if (background != null)
					{
						yield return SceneManager.UnloadSceneAsync(background.gameObject.scene);
					}
				}
			}
			Dismiss();
		}

		/// <summary>
		/// Renders the main camera into a texture and writes it as a PNG under the persistent
		/// data path.
		/// </summary>
		private static void SaveScreenshot(string fileName)
		{
			Camera camera = Camera.main;
			if (camera == null)
			{
				return;
			}
			RenderTexture renderTexture = new RenderTexture(Screen.width, Screen.height, 24);
			RenderTexture previousTarget = camera.targetTexture;
			RenderTexture previousActive = RenderTexture.active;
			camera.targetTexture = renderTexture;
			camera.Render();
			RenderTexture.active = renderTexture;
			Texture2D screenshot = new Texture2D(Screen.width, Screen.height);
			screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
			camera.targetTexture = previousTarget;
			RenderTexture.active = previousActive;
			System.IO.File.WriteAllBytes(System.IO.Path.Combine(Application.persistentDataPath, fileName), screenshot.EncodeToPNG());
		}
	}
}
