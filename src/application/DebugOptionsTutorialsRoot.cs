/*
 * Lists the tutorial ids as toggles; a switched-off tutorial is kept in the ignore list in
 * DebugOptions, and the whole list is written back on each change.
 */
using System.Collections.Generic;
using System.Reflection;

namespace fenlevio.application
{
	/// <summary>
	/// Debug screen: every tutorial, switched off (ignored) or on.
	/// </summary>
	public class DebugOptionsTutorialsRoot : DebugOptionsToggleListRoot
	{
		private const string TUTORIALS_TO_IGNORE = "tutorialsToIgnore";

		protected override IEnumerable<string> GetNames()
		{
			foreach (FieldInfo field in typeof(Tutorials).GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				if (field.FieldType == typeof(string))
				{
					// The toggle name is the field's value, the tutorial id, not the field name.
					yield return (string)field.GetValue(null);
				}
			}
		}

		protected override bool IsOn(string name)
		{
			return !DebugOptions.Instance.tutorialsToIgnore.Contains(name);
		}

		protected override void HandleToggled(string name, bool isOn)
		{
			List<string> ignored = DebugOptions.Instance.tutorialsToIgnore;
			// Removing first keeps each id in the list at most once, even when the same state is
			// set twice.
			ignored.Remove(name);
			if (!isOn)
			{
				ignored.Add(name);
			}
			DebugOptions.Set(TUTORIALS_TO_IGNORE, ignored);
		}
	}
}
