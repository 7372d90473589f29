namespace fenlevio.gameplay
{
	/// <summary>
	/// Handed out by IGameplayInputEngine.LockInput; only this token releases its lock.
	/// </summary>
	public class BlockGameplayInputToken
	{
	}
}
