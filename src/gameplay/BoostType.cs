/*
 * Names the boost kinds, with None standing for no boost selected.
 */
namespace fenlevio.gameplay
{
    public enum BoostType
    {
        None,
        RemoveHinge,
        Fireball,
        BombRush,   
    }
}
