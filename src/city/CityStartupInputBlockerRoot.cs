using UnityEngine;
using fenlevio.application;
using fenlevio.foundation;

namespace fenlevio.city
{
    public class CityStartupInputBlockerRoot : SceneRoot, IBackButtonHandler
    {
        public Camera uiCamera;

        /// <summary>
        /// The handler is pushed in Start and popped in OnDisable, so while it is active, back
        /// presses reach this empty handler.
        /// </summary>
        protected void Start()
        {
            // Start the input blocker on push event on the back button (e.g back button has been already handled)
            BackButtonHandler.PushBackButtonHandler(this);
        }

        public void OnBackButton()
        {
            // Nothing
        }
        
        private void OnDisable()
        {
            BackButtonHandler.PopBackButtonHandler(this);
        }
    }
}
