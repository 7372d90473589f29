using System.Collections.Generic;
using System.Reflection;

namespace fenlevio.application
{
	/// <summary>
	/// Debug screen: every on/off quality option; a change is kept as a debug override, applied
	/// when the screen closes.
	/// </summary>
	public class DebugOptionsQualityOptionsRoot : DebugOptionsToggleListRoot
	{
		protected override IEnumerable<string> GetNames()
		{
			foreach (PropertyInfo property in typeof(QualityOptions).GetProperties(BindingFlags.Public | BindingFlags.Static))
			{
				if (property.PropertyType == typeof(bool))
				{
					yield return property.Name;
				}
			}
		}

		protected override bool IsOn(string name)
		{
			switch (DebugOptions.GetQualityOptionsOverride(name))
			{
				case DebugOptionOverrideValue.ForceEnabled:
					return true;
				case DebugOptionOverrideValue.ForceDisabled:
					return false;
				default:
					return (bool)typeof(QualityOptions).GetProperty(name).GetValue(null);
			}
		}

		protected override void HandleToggled(string name, bool isOn)
		{
			DebugOptions.SetQualityOptionsOverride(name, isOn ? DebugOptionOverrideValue.ForceEnabled : DebugOptionOverrideValue.ForceDisabled);
		}
	}
}
