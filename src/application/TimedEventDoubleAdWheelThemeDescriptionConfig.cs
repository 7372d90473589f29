/*
 * Empty ScriptableObject type with no fields, usable as a Unity asset.
 */
using UnityEngine;

namespace fenlevio.application
{
	public class TimedEventDoubleAdWheelThemeDescriptionConfig : ScriptableObject
	{

	}
}
