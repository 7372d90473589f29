using System;
using System.Collections.Generic;
using fenlevio.foundation;

namespace fenlevio.application
{
	/// <summary>
	/// Debug screen: which areas' dialogs the list of screens shows; an area is the last part of
	/// a dialog root's namespace (application, city, gameplay, ...).
	/// </summary>
	public class DebugOptionsListOfScreensFilterRoot : DebugOptionsToggleListRoot
	{
		private const string CATEGORIES_TO_IGNORE = "listOfScreensCategoriesToIgnore";

		protected override IEnumerable<string> GetNames()
		{
			SortedSet<string> categories = new SortedSet<string>(StringComparer.Ordinal);
			foreach (Type type in typeof(DebugOptionsListOfScreensFilterRoot).Assembly.GetTypes())
			{
				if (typeof(SceneRoot).IsAssignableFrom(type) && !type.IsAbstract && type.Namespace != null)
				{
					categories.Add(type.Namespace.Substring(type.Namespace.LastIndexOf('.') + 1));
				}
			}
			return categories;
		}

		protected override bool IsOn(string name)
		{
			return !DebugOptions.Instance.listOfScreensCategoriesToIgnore.Contains(name);
		}

		protected override void HandleToggled(string name, bool isOn)
		{
			List<string> ignored = DebugOptions.Instance.listOfScreensCategoriesToIgnore;
			ignored.Remove(name);
			if (!isOn)
			{
				ignored.Add(name);
			}
			DebugOptions.Set(CATEGORIES_TO_IGNORE, ignored);
		}
	}
}
