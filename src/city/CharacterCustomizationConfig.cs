using System;
using System.Collections.Generic;

namespace fenlevio.application
{
	/// <summary>
	/// The hats of the character customization: their price, whether a timed event hands them out,
	/// and the monument whose building unlocks them (an invalid path when none does).
	/// </summary>
	[Serializable]
	public class CharacterCustomizationConfig : IConfig
	{
		public List<CharacterCustomizationItem> items = new List<CharacterCustomizationItem>();

		/// <summary>
		/// Items without an id are left out. The list is a copy, so callers may sort it.
		/// </summary>
		public List<CharacterCustomizationItem> GetSupportedCharacterCustomizationItems()
		{
			return items.FindAll(item => !string.IsNullOrEmpty(item.id));
		}
	}
}
