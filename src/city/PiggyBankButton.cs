/*
 * Wraps a UI button so that its clicks are re-dispatched through pressedSignal, with the listener
 * registered in Start, and lets callers show or hide the full label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.city
{
    public class PiggyBankButton : MonoBehaviour
    {
        public Button button;
        public GameObject fullLabel;
        public readonly ButtonSignal pressedSignal = new ButtonSignal();

        protected void Start()
        {
            button.AddClickListener(HandleButtonPressed);
        }

        public void SetFullLabelActive(bool active)
        {
            fullLabel.gameObject.SetActive(active);
        }

        private void HandleButtonPressed()
        {
            pressedSignal.Dispatch();
        }
    }
}
