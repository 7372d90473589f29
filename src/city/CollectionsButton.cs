/*
 * Keeps the collections button in step with content and progress. Setup stores the progress reader
 * and content service, binds pressedSignal to the button and starts a polling coroutine. Once per
 * real-time second, the coroutine enables the button only when the content service reports both
 * collections and hats available, showing the loading indicator otherwise. It also updates the
 * badge with the count of unclaimed collectables.
 */
using System.Collections;
using UnityEngine;
using fenlevio.application;
using UnityEngine.UI;
using TMPro;

namespace fenlevio.city
{
    public class CollectionsButton : MonoBehaviour
    {
        public Button collectionButton;
        public GameObject badge;
        public TextMeshProUGUI badgeNumber;
        public GameObject loadingIndicator;
        public ButtonSignal pressedSignal = new ButtonSignal();

        private ICollectionsProgressReadonly _collectionsProgress;
        private ContentService _contentService;

        public void Setup(ICollectionsProgressReadonly collectionsProgress, ContentService contentService)
        {
            _collectionsProgress = collectionsProgress;
            _contentService = contentService;

            pressedSignal.BindToButton(collectionButton);

            StopCoroutine(UpdateRoutine());
            StartCoroutine(UpdateRoutine());
        }

        private IEnumerator UpdateRoutine()
        {
            // One wait object is reused on every pass of the endless loop, which ends only when
            // Unity stops this component's coroutines.
            var wait = new ReusableWaitForSecondsRealtime(1);
            while (true)
            {
                //since there might be some issues with downloading the bundles we disable the collections button until then
                bool assetBundlesAvailable = (_contentService != null) && _contentService.HasCollectionsAvailable() && _contentService.HasHatsAvailable();
                // A null content service counts as unavailable, so the button stays disabled and
                // the loading indicator visible.
                loadingIndicator.SetActive(assetBundlesAvailable == false);
                collectionButton.interactable = assetBundlesAvailable;

                var unclaimedNumber = _collectionsProgress.CountAmountOfUnclaimedCollectables();
                badgeNumber.text = L.FormatNumber(unclaimedNumber);
                // The badge is hidden when nothing is unclaimed, though the number text is still
                // written.
                badge.SetActive((unclaimedNumber > 0));

                yield return wait;
            }
        }
    }
}
