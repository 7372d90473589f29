/*
 * Exposes a grid node with a settable falling flag and remaining falling time.
 */
using fenlevio.foundation;
using Alsanor.Signals;

namespace fenlevio.gameplay
{
	public interface ITimeoutable
	{
		GridNodeData GridNodeData { get; }
		float FallingTimeLeft { get; set; }
		bool IsFalling { get; set; }
	}
}
