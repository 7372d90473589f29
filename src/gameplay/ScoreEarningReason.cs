/*
 * Names why score was earned: an explosion or a drop.
 */
namespace fenlevio.gameplay
{
	public enum ScoreEarningReason
	{
		Explosion,
		Drop
	}
}
