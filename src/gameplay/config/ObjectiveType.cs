/*
 * Names the six kinds of level objective.
 */
using fenlevio.foundation;

namespace fenlevio.gameplay.config
{
    public enum ObjectiveType
    {
		GoldenHinges,
        Balloon,
        Collectibles,
        Fire,
        MineCart,
		PigeonHouse
    }
}
