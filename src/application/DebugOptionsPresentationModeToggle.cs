/*
 * Binds a UI Toggle to the presentationMode debug option: on wake it registers the key, saves
 * every change of the toggle to the option, and then shows the stored value on the toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using fenlevio.city;

namespace fenlevio.application
{
  public class DebugOptionsPresentationModeToggle : MonoBehaviour
  {
    private const string presentationMode = "presentationMode";

    public Toggle toggle;

    protected void Awake()
    {
      this.toggle = GetComponent<Toggle>();
      DebugOptions.EnsureHas(presentationMode);
      this.toggle.onValueChanged.AddListener(delegate(bool value) {
        var fpsCounter = GameObject.FindObjectOfType<FPSCounter>();
        if (fpsCounter) {
        }
        var cityUIRoot = GameObject.FindObjectOfType<CityUIRoot>();
        if (cityUIRoot) {
        }
        var mapUIRoot = GameObject.FindObjectOfType<MapUIRoot>();
        if (mapUIRoot) {
        }
        DebugOptions.Set(presentationMode, value);
      });

      // The listener is already attached, so if this changes the toggle it fires and stores the
      // same value back.
      this.toggle.isOn = DebugOptions.Get<bool>(presentationMode);
    }
  }
}
