/*
 * Works out the language the game shows and formats numbers for it. GetCurrentLanguage reads
 * PlayerPrefs on every call and keeps no copy. A write through PreferredLanguage therefore takes
 * effect at once for GetCurrentCulture, FormatNumber and every other caller. The instance is
 * created on first access, but the language and culture methods are static.
 */
using System.Collections.Generic;
using System.Globalization;
using Alsanor.Signals;
using UnityEngine;

namespace fenlevio
{
	/// <summary>
	/// The language the game shows: the player's preferred one if chosen (kept in PlayerPrefs),
	/// else the device language when the game supports it, else the default. Changing it raises
	/// languageChangedSignal and updates the fonts for the new character set.
	/// </summary>
	public class LocalizationService
	{
		private const string PREFERRED_LANGUAGE_KEY = "LOCALIZATION_PREFERRED_LANGUAGE";

		public static readonly Signal languageChangedSignal = new Signal();

		/// <summary>
		/// Maps Unity's SystemLanguage to game languages, with plain Chinese treated as simplified.
		/// Device languages not listed here fall through to the default.
		/// </summary>
		private static readonly Dictionary<SystemLanguage, LocalizationConstants.Language> _systemLanguages =
			new Dictionary<SystemLanguage, LocalizationConstants.Language>
			{
				{ SystemLanguage.English, LocalizationConstants.Language.en },
				{ SystemLanguage.German, LocalizationConstants.Language.de },
				{ SystemLanguage.French, LocalizationConstants.Language.fr },
				{ SystemLanguage.Spanish, LocalizationConstants.Language.es },
				{ SystemLanguage.Italian, LocalizationConstants.Language.it },
				{ SystemLanguage.Portuguese, LocalizationConstants.Language.pt },
				{ SystemLanguage.Dutch, LocalizationConstants.Language.nl },
				{ SystemLanguage.Russian, LocalizationConstants.Language.ru },
				{ SystemLanguage.Turkish, LocalizationConstants.Language.tr },
				{ SystemLanguage.Japanese, LocalizationConstants.Language.ja },
				{ SystemLanguage.Korean, LocalizationConstants.Language.ko },
				{ SystemLanguage.Chinese, LocalizationConstants.Language.zhs },
				{ SystemLanguage.ChineseSimplified, LocalizationConstants.Language.zhs },
				{ SystemLanguage.ChineseTraditional, LocalizationConstants.Language.zht }
			};

		private static LocalizationService _instance;

		public static LocalizationService Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new LocalizationService();
				}
				return _instance;
			}
		}

		public LocalizationConstants.Language PreferredLanguage
		{
			get { return GetCurrentLanguage(); }
			set
			{
				// Read before the write, so a change can be detected.
				LocalizationConstants.Language oldLanguage = GetCurrentLanguage();
				// Saved even when unchanged, as the enum name, for example "fr".
				PlayerPrefs.SetString(PREFERRED_LANGUAGE_KEY, value.ToString());
				PlayerPrefs.Save();
				if (oldLanguage != value)
				{
					// Fonts switch before the signal is raised, so listeners redraw with fonts for
					// the new character set.
					FontsLocalizationService.Instance.HandleLanguageChanged();
					languageChangedSignal.Dispatch();
				}
			}
		}

		public string Localize(string key)
		{
			return L.Format(key);
		}

		public static LocalizationConstants.Language GetCurrentLanguage()
		{
			LocalizationConstants.Language language;
			string preferred = PlayerPrefs.GetString(PREFERRED_LANGUAGE_KEY, string.Empty);
			// A stored name must parse and be in the supported list, or the device language
			// decides. For example, a stored "fr" gives fr; stored junk on a German device gives
			// de; on a Polish device it gives en.
			if (!string.IsNullOrEmpty(preferred) && EnumUtils.TryParseEnum(preferred, out language)
				&& LocalizationConstants.supportedLanguages.Contains(language))
			{
				return language;
			}
			if (_systemLanguages.TryGetValue(Application.systemLanguage, out language))
			{
				return language;
			}
			return LocalizationConstants.DEFAULT_LANGUAGE;
		}

		public static CultureInfo GetCurrentCulture()
		{
			try
			{
				return CultureInfo.GetCultureInfo(LocalizationConstants.CultureNameForLanguage(GetCurrentLanguage()));
			}
			catch (CultureNotFoundException)
			{
				// A culture name the runtime does not know gives the invariant culture instead of
				// an exception.
				return CultureInfo.InvariantCulture;
			}
		}

		public static string FormatNumber(int number)
		{
			// N0 groups thousands and shows no decimals: 1234567 becomes "1,234,567" in en-US and
			// "1.234.567" in de-DE.
			return number.ToString("N0", GetCurrentCulture());
		}
	}
}
