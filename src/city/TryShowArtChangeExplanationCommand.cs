/*
 * Shows a one-time character popup about changed city art, controlled by a flag in LocalHistory.
 * The popup appears only when the player is in the city at index 1 and exactly one city is
 * unlocked. In either case the flag is then set and saved, so this check runs only once for the
 * local history.
 */
using System.Collections;
using System.Collections.Generic;
using fenlevio.application;
using fenlevio.foundation;
using UnityEngine;
using Random = UnityEngine.Random;

namespace fenlevio.city
{
	public class TryShowArtChangeExplanationCommand : AsyncCommand
	{
		private const int SAN_FRANCISCO_INDEX = 1;

		[Inject]
		protected UserDataModel _userDataModel;
		[Inject]
		protected CityModel _cityModel;

		protected override IEnumerator Run()
		{
			bool firstVisitOfCutscene = !LocalHistory.Instance.hasShownNewSanFranciscoArt;

			if (firstVisitOfCutscene)
			{
				bool isInSanFrancisco = _cityModel.GetCityIndex() == SAN_FRANCISCO_INDEX;
				// Compares the unlocked-city count with the same constant 1, so this is true only
				// when a single city is unlocked.
				bool isOnlySanFranciscoUnlocked = _userDataModel.GetProgress()
					.GetWorldProgress()
					.GetCitiesUnlocked() == SAN_FRANCISCO_INDEX;

				if (isInSanFrancisco && isOnlySanFranciscoUnlocked)
				{
					var highlightShape = HighlightShape.RoundRect;

					var highlightAreaProvider = new RectHighlightAreaProvider(new Rect(0,0,0,0));
					
					var highlightData = new HighlightAreaRoot.Data()
						.SetupHighlightArea(highlightAreaProvider, HighlightConstants.BUILDING_SCALE, highlightShape)
						.SetupCharacter(CharacterType.Raccoon, LocaKeys.LOADING_city_update_popup_body, CharacterSpeechPanelLocation.Middle);

					var commandFactory = _commandFactory.Get<HighlightScreenRectCommand>();

					yield return commandFactory.ExecuteAsync(highlightData);
				}

				// Set even when the popup was skipped, so later runs never show it.
				LocalHistory.Instance.hasShownNewSanFranciscoArt = true;
				LocalHistory.Save();
			}
		}
	}
}
