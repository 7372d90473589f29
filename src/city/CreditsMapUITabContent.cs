/*
 * Credits page that loads the "credits" text resource and starts at the top. After one second
 * without touch or mouse press it scrolls slowly downward; its back button closes the page.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace fenlevio.city
{
    public class CreditsMapUITabContent : BaseMapUITabContent
    {
        public ScrollRect scrollRect;
        public TextMeshProUGUI textBox;
        public Button backButton;

        private float _startScrollingCountdown;

        private const float START_SCROLLING_DELAY = 1f;
        private const float SCROLLING_SPEED = 0.01f;
        
        protected override void Configure()
        {
            TextAsset creditsText = Resources.Load<TextAsset>("credits");
            textBox.text = creditsText.text;
            // In ScrollRect normalized position, 1 is the top and 0 the bottom.
            scrollRect.verticalNormalizedPosition = 1f;
            backButton.AddClickListener(HandleDialogBackButton);
        }

        private void Update()
        {
            // user has touched the screen, stop autoscroll and reset countdown
            if (Input.touchCount > 0 || Input.GetMouseButton(0))
            {
                _startScrollingCountdown = 0f;
                return;
            }

            // count until we end the delay
            _startScrollingCountdown += Time.unscaledDeltaTime;

            // Moves 0.01 of the normalized range per second, so top to bottom takes about 100
            // seconds, clamped at the bottom. Unscaled time keeps it moving when the time scale is
            // 0.
            if (_startScrollingCountdown > START_SCROLLING_DELAY)
            {
                var scrollPosition = Mathf.Max(0, scrollRect.verticalNormalizedPosition - (SCROLLING_SPEED * Time.unscaledDeltaTime));
                scrollRect.verticalNormalizedPosition = scrollPosition;
            }
        }

        private void HandleDialogBackButton()
        {
            _contentHolder.CloseContent();
        }
    }
}
