/*
 * Collider kinds, with Generic as the zero value and so the default for an unset field.
 */
namespace fenlevio.gameplay
{
    public enum ColliderType
    {
        Generic,
        Metal,
        SlidingBouncer,
    }
}
