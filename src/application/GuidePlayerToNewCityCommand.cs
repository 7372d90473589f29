/*
 * Guides the player to the furthest reachable city. The base command picks that city, marks it for
 * download and plays a speech, then calls the subclass's finish hook. GuidePlayerToNewCityCommand
 * supplies the city teaser text as the speech, and its finish hook asks for the world hub to load
 * in guide-to-new-city mode.
 */
using System.Collections;
using fenlevio.city;
using UnityEngine;
using fenlevio.foundation;

namespace fenlevio.application
{
    public abstract class BaseGuidePlayerToLastCityCommand : AsyncCommand
    {
        [Inject]
        protected UserDataModel _userDataModel;

        [Inject]
        protected ApplicationSignals _applicationSignals;

        [Inject]
        protected ContentService _contentService;

        protected abstract string GetSpeechTextForCity(int cityIndex);
        protected abstract void CallOnFinish();

        protected override IEnumerator Run()
        {
            // The unlocked-city count is capped at the last city index. Example: 7 unlocked with a
            // last index of 19 gives 7, while 25 unlocked gives 19.
            int lastCityIndex = Mathf.Min(_userDataModel.GetProgress()
                .GetWorldProgress().GetCitiesUnlocked(), _contentService.GetWorldCities().GetLastCityIndex());

            string text = GetSpeechTextForCity(lastCityIndex);
            // A missing text ends the command before anything is marked or spoken, and
            // CallOnFinish is not called.
            if (string.IsNullOrEmpty(text))
            {
                SBDebug.LogWarning("Can't guide to city, key is missing", lastCityIndex.ToString());
                yield break;
            }

            _commandFactory.Get<MarkCityIndexForDownloadCommand>().Execute(lastCityIndex);
            yield return RunSpeechCommand(lastCityIndex);
            CallOnFinish();

            // After the finish hook the coroutine keeps yielding every frame and never completes
            // on its own.
            while (true)
            {
                yield return null;
            }
        }

        public Coroutine RunSpeechCommand(int cityIndex)
        {
            // Index 20 plays the multi-line end-of-story dialog instead of a single raccoon line,
            // and the speech text is not used.
            if (cityIndex == 20) //end of story
            {
                return _commandFactory.Get<ShowEndOfStoryDialogSpeechCommand>().ExecuteAsync();
            }
            return _commandFactory.Get<ShowCharacterSpeechCommand>().ExecuteAsync(
                CharacterType.Raccoon, GetSpeechTextForCity(cityIndex));
        }
    }

    public class GuidePlayerToNewCityCommand : BaseGuidePlayerToLastCityCommand
    {
        protected override void CallOnFinish()
        {
            _applicationSignals.loadWorldHubSignal.Dispatch(
                new WorldHubStartParameter(WorldHubStartParameter.Type.GuideToNewCity));
        }

        protected override string GetSpeechTextForCity(int cityIndex)
        {
            // Speech text is the localized teaser for the city index. An empty result stops Run
            // early.
            var locKey = LocalizationHelpers.GetCityTeaserKey(cityIndex);
            var text = L.Format(locKey);
            return text;
        }
    }
}
