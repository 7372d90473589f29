/*
 * Holds the button and label that the settings dialog drives for platform login.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace
namespace fenlevio.city
{
    public class MapSettingsSocialLoginButton : MonoBehaviour
    {
        public Button button;
        public TextMeshProUGUI label;
    }
}
