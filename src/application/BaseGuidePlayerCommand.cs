/*
 * Abstract async command that reads the number of unlocked cities, then shows the raccoon
 * character speaking the text the subclass supplies for that number, and finally hands completion
 * to the subclass.
 */
using System.Collections;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
	/// <summary>
	/// Command is guiding player to play next chapter.
	/// </summary>
	public abstract class BaseGuidePlayerCommand : AsyncCommand
	{
		[Inject]
		public UserDataModel _userDataModel { private get; set; }

		protected override IEnumerator Run()
		{
			int lastCityIndex = _userDataModel.GetProgress().GetWorldProgress().GetCitiesUnlocked();
			string speechTextForCity = GetSpeechTextForCity(lastCityIndex);

			// A null or empty text ends the coroutine without calling CallOnFinish.
			if(string.IsNullOrEmpty(speechTextForCity))
			{
				SBDebug.LogWarning("Can't guide to city, key is missing", lastCityIndex.ToString());
				yield break;
			}

			yield return RunSpeechCommand(lastCityIndex);

			CallOnFinish();
		}

		public Coroutine RunSpeechCommand(int cityIndex)
		{
			// Looks the text up again from the index, so this can also be called directly with any
			// city index.
			var speechTextForCity = GetSpeechTextForCity(cityIndex);
			return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(CharacterType.Raccoon, speechTextForCity, isFacingRight: true);
		}

		protected abstract string GetSpeechTextForCity(int cityIndex);

		protected abstract void CallOnFinish();
	}
}
