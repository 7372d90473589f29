/*
 * Static tables for the thirteen languages of the Language enum: the supported list, the character
 * set each needs, code strings for other services, native display names and .NET culture names.
 * Every table holds an entry for every language. The lookup methods still fall back to a fixed
 * value when an entry is missing.
 */
using System.Collections.Generic;

namespace fenlevio
{
	/// <summary>
	/// The languages the game ships, the character set each needs, and the codes other services
	/// (ads, cross-promotion, support) use for them.
	/// </summary>
	public static class LocalizationConstants
	{
		/// <summary>
		/// The member names are also the values LocalizationService stores as the preference and
		/// the fallback codes returned by ToString, so renaming one changes both.
		/// </summary>
		public enum Language
		{
			en,
			de,
			fr,
			es,
			it,
			pt,
			nl,
			ru,
			tr,
			ja,
			ko,
			zhs,
			zht
		}

		public enum CharsetType
		{
			LATIN,
			CYRILLIC,
			JAPANESE,
			KOREAN,
			CHINESE_SIMPLIFIED,
			CHINESE_TRADITIONAL
		}

		public const Language DEFAULT_LANGUAGE = Language.en;

		/// <summary>
		/// Lists every enum member. LocalizationService ignores a stored preference that is not in
		/// this list.
		/// </summary>
		public static readonly List<Language> supportedLanguages = new List<Language>
		{
			Language.en, Language.de, Language.fr, Language.es, Language.it, Language.pt, Language.nl,
			Language.ru, Language.tr, Language.ja, Language.ko, Language.zhs, Language.zht
		};

		/// <summary>
		/// Eight languages share the Latin set, Turkish among them. Russian, Japanese, Korean and
		/// each Chinese script get their own set.
		/// </summary>
		public static readonly Dictionary<Language, CharsetType> charsetForLanguage = new Dictionary<Language, CharsetType>
		{
			{ Language.en, CharsetType.LATIN },
			{ Language.de, CharsetType.LATIN },
			{ Language.fr, CharsetType.LATIN },
			{ Language.es, CharsetType.LATIN },
			{ Language.it, CharsetType.LATIN },
			{ Language.pt, CharsetType.LATIN },
			{ Language.nl, CharsetType.LATIN },
			{ Language.tr, CharsetType.LATIN },
			{ Language.ru, CharsetType.CYRILLIC },
			{ Language.ja, CharsetType.JAPANESE },
			{ Language.ko, CharsetType.KOREAN },
			{ Language.zhs, CharsetType.CHINESE_SIMPLIFIED },
			{ Language.zht, CharsetType.CHINESE_TRADITIONAL }
		};

		/// <summary>
		/// Same as the enum names, except the two Chinese scripts, which become zh-Hans and
		/// zh-Hant.
		/// </summary>
		public static readonly Dictionary<Language, string> mopubCodeForLanguage = new Dictionary<Language, string>
		{
			{ Language.en, "en" }, { Language.de, "de" }, { Language.fr, "fr" }, { Language.es, "es" },
			{ Language.it, "it" }, { Language.pt, "pt" }, { Language.nl, "nl" }, { Language.ru, "ru" },
			{ Language.tr, "tr" }, { Language.ja, "ja" }, { Language.ko, "ko" }, { Language.zhs, "zh-Hans" },
			{ Language.zht, "zh-Hant" }
		};

		/// <summary>
		/// Upper-case forms of the enum names, for example zhs becomes ZHS.
		/// </summary>
		public static readonly Dictionary<Language, string> nativeCrosslinksCodeForLanguage = new Dictionary<Language, string>
		{
			{ Language.en, "EN" }, { Language.de, "DE" }, { Language.fr, "FR" }, { Language.es, "ES" },
			{ Language.it, "IT" }, { Language.pt, "PT" }, { Language.nl, "NL" }, { Language.ru, "RU" },
			{ Language.tr, "TR" }, { Language.ja, "JA" }, { Language.ko, "KO" }, { Language.zhs, "ZHS" },
			{ Language.zht, "ZHT" }
		};

		/// <summary>
		/// Each language's name written in that language, for display.
		/// </summary>
		private static readonly Dictionary<Language, string> _fullNames = new Dictionary<Language, string>
		{
			{ Language.en, "English" }, { Language.de, "Deutsch" }, { Language.fr, "Français" }, { Language.es, "Español" },
			{ Language.it, "Italiano" }, { Language.pt, "Português" }, { Language.nl, "Nederlands" }, { Language.ru, "Русский" },
			{ Language.tr, "Türkçe" }, { Language.ja, "日本語" }, { Language.ko, "한국어" }, { Language.zhs, "简体中文" },
			{ Language.zht, "繁體中文" }
		};

		/// <summary>
		/// The region is fixed per language: Portuguese uses pt-BR, simplified Chinese zh-CN and
		/// traditional Chinese zh-TW.
		/// </summary>
		private static readonly Dictionary<Language, string> _cultureNames = new Dictionary<Language, string>
		{
			{ Language.en, "en-US" }, { Language.de, "de-DE" }, { Language.fr, "fr-FR" }, { Language.es, "es-ES" },
			{ Language.it, "it-IT" }, { Language.pt, "pt-BR" }, { Language.nl, "nl-NL" }, { Language.ru, "ru-RU" },
			{ Language.tr, "tr-TR" }, { Language.ja, "ja-JP" }, { Language.ko, "ko-KR" }, { Language.zhs, "zh-CN" },
			{ Language.zht, "zh-TW" }
		};

		public static string LanguageKeyToFullName(Language language)
		{
			string name;
			// Falls back to the enum name, for example "en", when there is no entry.
			return _fullNames.TryGetValue(language, out name) ? name : language.ToString();
		}

		/// <summary>
		/// The support service's language codes: ISO codes, with the two Chinese scripts as
		/// zh-Hans and zh-Hant.
		/// </summary>
		public static string LanguageToHelpshiftCode(Language language)
		{
			switch (language)
			{
				case Language.zhs:
					return "zh-Hans";
				case Language.zht:
					return "zh-Hant";
				default:
					// Every other language passes its enum name unchanged, for example "de".
					return language.ToString();
			}
		}

		public static string CultureNameForLanguage(Language language)
		{
			string name;
			// A language with no entry formats as US English.
			return _cultureNames.TryGetValue(language, out name) ? name : "en-US";
		}
	}
}
