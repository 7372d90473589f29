/*
 * Shows the build's debug options info in the Text component on the same GameObject when it
 * starts.
 */
using UnityEngine;
using UnityEngine.UI;
using Versioning;

namespace fenlevio.application
{
    public class DebugOptionsBuildInfoLabel : MonoBehaviour
    {
        void Start()
        {
            Text text = GetComponent<Text>();
            text.text = BuildInfo.GetDebugOptionsInfo();
        }
    }
}
