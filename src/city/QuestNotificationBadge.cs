/*
 * Polls the quest queries once per second and shows the badge image only while some quest is
 * unseen, so the badge follows quest state without event wiring.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.city
{
    public class QuestNotificationBadge : MonoBehaviour
    {
        public Image image;
        
        private IQuestCityQueries _questCityQueries;

        public void Setup(IQuestCityQueries questCityQueries)
        {
            _questCityQueries = questCityQueries;
            // The image is hidden until the first poll runs.
            image.enabled = false;

            // Each call starts another polling loop. A loop runs until the component's coroutines
            // stop.
            StartCoroutine(UpdateNotificationBadge());
        }
        
        private IEnumerator UpdateNotificationBadge()
        {
            // Created once outside the loop and yielded on every iteration.
            var waitInstruction = new ReusableWaitForSecondsRealtime(1f);
            while (true)
            {
                var hasUnseenQuests = _questCityQueries.HasUnseenQuests();
                image.enabled = hasUnseenQuests;
                yield return waitInstruction;
            }
        }
    }
}
