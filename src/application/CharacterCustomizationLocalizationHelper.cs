/*
 * Maps hat ids to localization keys so callers can turn an id into display text, and lets callers
 * check whether an id has a mapping. Both public methods read the same fixed table, which the
 * static initializer builds once and nothing changes afterwards.
 */
using System;
using System.Collections.Generic;

namespace fenlevio.application
{
	public static class CharacterCustomizationLocalizationHelper
	{
		///<summary>
		/// These loca keys are not mapped automatically because we don't know
		/// which ones may be used before the complete update of all apps
		///</summary>
		private static readonly Dictionary<string, string> hatIdToLocaKey = new Dictionary<string, string>(StringComparer.Ordinal) 
		{
			{ "mohawk", LocaKeys.CUSTOMIZATION_hat_mohawk },
			{ "paperBag", LocaKeys.CUSTOMIZATION_hat_paper_bag },
			{ "pirateHat", LocaKeys.CUSTOMIZATION_hat_pirate_hat },
			{ "melon", LocaKeys.CUSTOMIZATION_hat_melon },
			{ "cookingPot", LocaKeys.CUSTOMIZATION_hat_cooking_pot },
			{ "sombrero", LocaKeys.CUSTOMIZATION_hat_sombrero },
			{ "wizardHat", LocaKeys.CUSTOMIZATION_hat_wizard_hat },
			{ "fruitHat", LocaKeys.CUSTOMIZATION_hat_fruit_hat },
			{ "crown", LocaKeys.CUSTOMIZATION_hat_crown },
			{ "divingHelmet", LocaKeys.CUSTOMIZATION_hat_diving_helmet },
			{ "longHair", LocaKeys.CUSTOMIZATION_hat_long_hair },
			{ "catEars", LocaKeys.CUSTOMIZATION_hat_cat_ears },
			{ "eventUncleSam", LocaKeys.CUSTOMIZATION_hat_event_uncle_sam },
			{ "beret", LocaKeys.CUSTOMIZATION_hat_beret },
			{ "fez", LocaKeys.CUSTOMIZATION_hat_fez },
			{ "topHat", LocaKeys.CUSTOMIZATION_hat_top_hat },
			{ "sunglasses", LocaKeys.CUSTOMIZATION_hat_sunglasses },
			{ "cowboyHat", LocaKeys.CUSTOMIZATION_hat_cowboy_hat },
			{ "graduationCap", LocaKeys.CUSTOMIZATION_hat_graduation_cap },
			{ "flowerCrown", LocaKeys.CUSTOMIZATION_hat_flower_crown },
			{ "vikingHelmet", LocaKeys.CUSTOMIZATION_hat_viking_helmet },
			{ "fancyCowboyHat", LocaKeys.CUSTOMIZATION_hat_fancy_cowboy_hat },
			{ "pumpkin", LocaKeys.CUSTOMIZATION_hat_pumpkin },
			{ "arrow", LocaKeys.CUSTOMIZATION_hat_arrow },
			{ "pilgrims", LocaKeys.CUSTOMIZATION_hat_pilgrims },
			{ "santa", LocaKeys.CUSTOMIZATION_hat_santa },
			{ "newyear2018", LocaKeys.CUSTOMIZATION_hat_newyear2018 },
			{ "valentinesGlasses", LocaKeys.CUSTOMIZATION_hat_valentines },
			{ "bunnyEars", LocaKeys.CUSTOMIZATION_hat_easter },
			{ "birthday2018", LocaKeys.CUSTOMIZATION_hat_birthday },
			{ "frankenstein", LocaKeys.CUSTOMIZATION_hat_frankenstein },
			{ "afro", LocaKeys.CUSTOMIZATION_hat_afro },
			{ "koala", LocaKeys.CUSTOMIZATION_hat_koala },
			{ "mountie", LocaKeys.CUSTOMIZATION_hat_mountie },
			{ "riceFarmer", LocaKeys.CUSTOMIZATION_hat_rice_farmer },
			{ "explorer", LocaKeys.CUSTOMIZATION_hat_explorer },
			{ "lumberjack", LocaKeys.CUSTOMIZATION_hat_lumberjack },
			{ "ricoSan", LocaKeys.CUSTOMIZATION_hat_rico_san },
			{ "miamiBeach", LocaKeys.CUSTOMIZATION_hat_miami_beach },
			{ "nemes", LocaKeys.CUSTOMIZATION_hat_nemes },
			{ "flamingo", LocaKeys.CUSTOMIZATION_hat_flamingo }
		};

		/// <summary>
		/// Returns the formatted text for a known id, and for an id with no table entry logs an
		/// error and returns the raw id, so the caller still gets a string to show instead of an
		/// exception. For example, "crown" yields L.Format of the crown key, while "unknownHat" is
		/// logged and comes back as "unknownHat".
		/// </summary>
		public static string Localize(string hatId)
		{
			if (hatIdToLocaKey.ContainsKey(hatId))
			{
				return L.Format(hatIdToLocaKey[hatId]);
			}
			SBDebug.LogError("Tried to localize a hat ID which doesn't have a loca key.", hatId);
			return hatId;
		}

		public static bool IsHatSupported(string hatId)
		{
			// A null or empty id counts as supported, so only a non-empty id that is missing from
			// the table returns false.
			if (string.IsNullOrEmpty(hatId))
			{
				return true;
			}

			return hatIdToLocaKey.ContainsKey(hatId);
		}
	}
}
