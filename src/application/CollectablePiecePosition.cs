/*
 * Enumerates five positions. Declaration order is not top to bottom, because MiddleBottom and
 * MiddleTop come last.
 */
namespace fenlevio.application
{
    public enum CollectablePiecePosition
    {
        Top,
        Middle,
        Bottom,
        MiddleBottom,
        MiddleTop
    }
}
