namespace fenlevio
{
	/// <summary>
	/// Handed out by IBlockInputEngine.LockInput; only this token releases its lock. The cause
	/// says who holds the lock.
	/// </summary>
	public class BlockInputToken
	{
		public readonly string cause;

		public BlockInputToken(string cause)
		{
			this.cause = cause;
		}

		public override string ToString()
		{
			return "BlockInputToken(" + cause + ")";
		}
	}
}
