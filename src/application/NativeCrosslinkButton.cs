/*
 * Button view for a crosslink, whose signal is bound to the Unity button in Awake, so the button
 * must be assigned before then.
 */
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
    public class NativeCrosslinkButton : MonoBehaviour
    {
        public Button button;
        public Image image;

        public readonly ButtonSignal buttonSignal = new ButtonSignal();

        protected void Awake()
        {
            buttonSignal.BindToButton(button);
        }
    }
}
