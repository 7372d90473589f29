/*
 * Shared string constants for editor localization tooling: a menu path prefix and a preference
 * key.
 */
namespace fenlevio.editor
{
    public static class EditorLocalizationConstants
    {
        /// <summary>
        /// Ends with a slash so menu item names can be appended directly.
        /// </summary>
        public const string MENU_ROOT = "Spirit Bubbles/Localization/";
        public const string PREFERRED_EDITOR_LANGUAGE_KEY = "PREFERRED_EDITOR_LANGUAGE_KEY";
    }
}
