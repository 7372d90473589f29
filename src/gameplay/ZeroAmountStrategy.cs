/*
 * Names the strategies for handling an amount of zero.
 */
namespace fenlevio.gameplay
{
	public enum ZeroAmountStrategy
	{
		AllowZero,
		DontAllowZero,
		FallbackToNonZero,
		FallbackToHighestRank
	}
}
