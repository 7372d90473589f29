/*
 * Enumerates the characters. None comes first, so None is the enum's default value.
 */
namespace fenlevio.application
{
    public enum CharacterType
    {
        None,
        SeaLion,
        Bunny,
        Raccoon,
        Simon,
        Beaver,
        Poodle,
        Pelican,
    }
}
