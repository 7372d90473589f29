/*
 * Shows the raccoon character's speech introducing the newest unlocked city, with that city's name
 * in a localized line. If the text comes out empty, it stops with a warning instead.
 */
using System.Collections;
using UnityEngine;
using fenlevio.city;
using fenlevio.foundation;

namespace fenlevio.application
{
    /// <summary>
    /// Shows the speech about new legend at the new city.
    /// </summary>
    public class ShowNewLevelsSpeechCommand : AsyncCommand
    {
        [Inject]
        protected ContentService _contentService;
        [Inject]
        protected UserDataModel _userDataModel;
        
        protected override IEnumerator Run()
        {
            // Takes the smaller of the two values; for example, with GetCitiesUnlocked returning 4
            // and GetLastCityIndex returning 3, index 3 is used.
            int lastCityIndex = Mathf.Min(_userDataModel.GetProgress().GetWorldProgress().GetCitiesUnlocked(), _contentService.GetWorldCities().GetLastCityIndex());
            ICityContentListing cityContent = _contentService.GetWorldCities().GetCityContentForIndex(lastCityIndex);
            string cityIntroSpeech = L.Format(LocaKeys.CITY_split_ctiy_tutorial_2, L.Format(cityContent.GetWorldCityConfig().cityLocaKey));
            // A null or empty formatted string means no speech is shown, and the warning carries
            // the city index.
            if (string.IsNullOrEmpty(cityIntroSpeech))
            {
                SBDebug.LogWarning("Can't show new levels, intro speech key is missing", lastCityIndex.ToString());
                yield break;
            }
            yield return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(CharacterType.Raccoon,
                cityIntroSpeech, new TutorialCharacter.Data{}, true);
        }
    }
}
