namespace fenlevio.gameplay
{
	/// <summary>
	/// Marks what the companion gauge collects: bubbles and shards.
	/// </summary>
	public interface ICompanionCollectible
	{
	}
}
