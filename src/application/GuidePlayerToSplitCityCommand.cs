/*
 * Specializes the guide-to-last-city flow for the split-city tutorial. It supplies speech text
 * that names the target city. When the base flow calls CallOnFinish, it loads the world hub with
 * the split-city tutorial type.
 */
using DG.Tweening;
using UnityEngine;
using fenlevio.city;

namespace fenlevio.application
{
    public class GuidePlayerToSplitCityCommand : BaseGuidePlayerToLastCityCommand
    {
        protected override void CallOnFinish()
        {
            _applicationSignals.loadWorldHubSignal.Dispatch(new WorldHubStartParameter(WorldHubStartParameter.Type.ShouldShowSplitCityTutorial, -1));
        }

        protected override string GetSpeechTextForCity(int cityIndex)
        {
            ICityContentListing cityContent = _contentService.GetWorldCities().GetCityContentForIndex(cityIndex);
            // The city's own name key is localized first, then inserted as the format argument of
            // the tutorial line.
            var speechText = L.Format(LocaKeys.CITY_split_city_tutorial_1, 
                L.Format(cityContent.GetWorldCityConfig().cityLocaKey));
            return speechText;
        }
    }
}
