/*
 * Enumerates four rarities with implicit values 0 to 3, so C is the default value.
 */
namespace fenlevio.application
{
    public enum CollectionsRarity
    {
        C,
        R,
        E,
        L
    }
}
