/*
 * Switches between a connecting view and a connected view for the Facebook part of the lives UI.
 * While enabled, a coroutine polls the configured data provider every frame and shows the
 * connected panel only when player data is present. Until Configure supplies a provider, the
 * panels are left as they are.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
    public class LivesConnectedFacebookPanel : MonoBehaviour
    {
        public GameObject connectingStatePanel;
        public GameObject connectedStatePanel;
        public Button askForLivesButton;

        public ButtonSignal askForLivesButtonSignal = new ButtonSignal();

        private FacebookUIDataProvider _facebookUIDataProvider;

        private void Start()
        {
            askForLivesButtonSignal.BindToButton(askForLivesButton);
        }

        public void Configure(FacebookUIDataProvider facebookUiDataProvider)
        {
            _facebookUIDataProvider = facebookUiDataProvider;
        }

        private void OnEnable()
        {
            // Unity stops coroutines when the object is disabled, so polling restarts here on
            // every enable.
            StartCoroutine(UpdateConnectingStateRoutine());
        }

        private IEnumerator UpdateConnectingStateRoutine()
        {
            while (true) //Code flow is clearer this way. Only compiler thinks different.
            {
                //Facebook UI is connected iff we have a valid playerData
                if (_facebookUIDataProvider != null)
                {
                    bool connected = _facebookUIDataProvider.facebookModel.playerData != null;

                    connectedStatePanel.gameObject.SetActive(connected);
                    connectingStatePanel.gameObject.SetActive(!connected);
                }

                // Yielding null resumes the loop on the next frame.
                yield return null;
            }
        }
    }
}
