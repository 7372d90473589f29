/*
 * A character-customization button that, every second of real time after each OnEnable, shows a
 * loading indicator until a content service with available hats is set and shows a badge while
 * local history reports a newly unlocked hat; a press only dispatches pressedSignal once that
 * service reports hats.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
    public class CharacterCustomizationUIButton : MonoBehaviour
    {
        public Image image;
        public Button button;
        public Image notificationBadge;

        public GameObject loadingIndicator;
        
        private ContentService _contentService;

        public readonly ButtonSignal pressedSignal = new ButtonSignal();

        protected void Start()
        {
            button.AddClickListener(HandleButtonPressed);
        }

        protected void OnEnable()
        {
            StartCoroutine(UpdateNewItemBadge());
        }

        private IEnumerator UpdateNewItemBadge()
        {
            // One wait object is created before the loop and reused on every pass.
            ReusableWaitForSecondsRealtime waitSeconds = new ReusableWaitForSecondsRealtime(1);
            while (true)
            {
                // The indicator stays on until SetupWithContentService has given a non-null
                // service.
                loadingIndicator.SetActive(_contentService == null || !_contentService.HasHatsAvailable());
                notificationBadge.enabled = LocalHistory.Instance.IsAnyHatNewlyUnlocked();
                yield return waitSeconds;
            }
        }

        public void SetupWithContentService(ContentService contentService)
        {
            _contentService = contentService;
        }

        private void HandleButtonPressed()
        {
            if (_contentService != null && _contentService.HasHatsAvailable())
            {
                pressedSignal.Dispatch();
            }
        }
    }
}
