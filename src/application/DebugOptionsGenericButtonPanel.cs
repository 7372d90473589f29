/*
 * Holds the label and button references for one generic debug panel entry.
 */
using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
    public class DebugOptionsGenericButtonPanel : MonoBehaviour
    {
        public Text label;
        public Button button;
    }
}
