using UnityEngine;
using UnityEngine.UI;

namespace fenlevio.application
{
	/// <summary>
	/// One feature flag in the debug list: shows whether the flag is on (config value, or the
	/// debug override when one is set) and overrides it when toggled; toggling back to the
	/// config value removes the override.
	/// </summary>
	public class DebugOptionsFeatureFlagsToggle : MonoBehaviour
	{
		public Toggle toggle;
		public Text label;

		private string _flagKey;
		private bool _configValue;

		public void SetupWithFlagKey(string flagKey, bool configValue)
		{
			_flagKey = flagKey;
			_configValue = configValue;
			label.text = flagKey;

			toggle.onValueChanged.RemoveListener(HandleValueChanged);
			switch (DebugOptions.GetFeatureFlagOverride(flagKey))
			{
				case DebugOptionOverrideValue.ForceEnabled:
					toggle.isOn = true;
					break;
				case DebugOptionOverrideValue.ForceDisabled:
					toggle.isOn = false;
					break;
				default:
					toggle.isOn = configValue;
					break;
			}
			toggle.onValueChanged.AddListener(HandleValueChanged);
		}

		private void HandleValueChanged(bool value)
		{
			DebugOptionOverrideValue overrideValue = value == _configValue
				? DebugOptionOverrideValue.NoChange
				: (value ? DebugOptionOverrideValue.ForceEnabled : DebugOptionOverrideValue.ForceDisabled);
			DebugOptions.SetFeatureFlagOverride(_flagKey, overrideValue);
		}
	}
}
