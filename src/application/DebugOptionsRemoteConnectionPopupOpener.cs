/*
 * Opens the popup whenever the sibling Toggle changes, whether it turns on or off; the popup is
 * never hidden here.
 */
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
    public class DebugOptionsRemoteConnectionPopupOpener : MonoBehaviour
    {
        public GameObject popupRoot;

        private Toggle toggle;

        void Start()
        {
            toggle = GetComponent<Toggle>();
            toggle.onValueChanged.AddListener(value => { popupRoot.SetActive(true); });
        }
    }
}
